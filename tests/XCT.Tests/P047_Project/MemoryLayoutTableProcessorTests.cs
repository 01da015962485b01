using System;
using System.Linq;
using IConfigFeature = DORSAVEL.XCT.BLC.Project.IConfigFeature;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using Xunit;

namespace XCT.Tests.P047_Project
{
    /// <summary>The memory configuration identifier a configuration's model table maps its feature values to.</summary>
    public class MemoryLayoutTableProcessorTests
    {
        readonly Fake<IConfiguration> config = new Fake<IConfiguration>();
        readonly Fake<IConfigFeatures> features = new Fake<IConfigFeatures>();
        readonly Fake<IConfigFeature> key = new Fake<IConfigFeature>().With("Key", "K").With("Value", "0");
        readonly Fake<IMcu> mcu = new Fake<IMcu>();
        readonly MemoryLayoutTableProcessor processor;

        public MemoryLayoutTableProcessorTests()
        {
            // The config features supply K only.
            features.With("GetConfigFeature", (Func<object[], object>)(a => (string)a[0] == "K" ? key.Object : null));
            processor = new MemoryLayoutTableProcessor(config.Object, features.Object);
        }

        /// <summary>A model whose table tracks the keys and lists the combinations (identifier, then key and value pairs).</summary>
        IModelData Model(string[] keys, params string[][] combinations)
        {
            IMltCombination[] table = combinations.Select(c => new Fake<IMltCombination>().With("Identifier", c[0]).With("FeatureStates",
                Enumerable.Range(0, c.Length / 2).Select(i => new Fake<IMltFeatureState>().With("FeatureKey", c[1 + 2 * i]).With("FeatureValue", c[2 + 2 * i]).Object).ToArray()).Object).ToArray();
            var mlt = new Fake<IMemoryLayoutTable>().With("ConfigFeatureKeys", keys).With("FeatureCombinations", table).Object;
            return new Fake<IModelData>().With("ConfigFeatureHandling", new Fake<IConfigFeatureHandling>().With("MemoryLayoutTable", mlt).Object)
                .With("MemoryHandling", new Fake<IMemoryHandling>().With("Mcus", new[] { mcu.Object }).Object).Object;
        }

        void SetModel(IModelData model)
        {
            config.With("ModelData", model);
            config.Raise("AfterModelIdentifierChanged", config.Object, EventArgs.Empty);
        }

        void SetK(string value)
        {
            key.With("Value", value);
            key.Raise("AfterValueChanged", key.Object, EventArgs.Empty);
        }

        /// <summary>
        /// A feature tracked under one model changes after the configuration has moved to a model without data, or to one
        /// whose table does not track it: the change maps to no identifier. With the table's model back, it maps again.
        /// </summary>
        [Fact]
        public void FeatureChange_AfterTheModelLeftItsTable_MapsToNoIdentifier()
        {
            IModelData tracking = Model(new[] { "K" }, new[] { "ID1", "K", "1" });
            SetModel(tracking);
            SetModel(null);
            SetK("1");
            Assert.Null(processor.MemoryConfigIdentifier);

            SetModel(tracking);
            SetModel(Model(new string[0], new[] { "ID2" }));
            SetK("0");
            Assert.Null(processor.MemoryConfigIdentifier);

            SetModel(tracking);
            SetK("1");
            Assert.Equal("ID1", processor.MemoryConfigIdentifier);
            Assert.Equal("ID1", mcu.Members["MemoryConfigIdentifier"]);
        }

        /// <summary>A combination that names a feature the config features lack does not match; a later one that matches is taken.</summary>
        [Fact]
        public void Combination_NamingAFeatureTheConfigLacks_DoesNotMatch()
        {
            SetModel(Model(new[] { "K", "J" }, new[] { "IDJ", "K", "0", "J", "1" }, new[] { "ID0", "K", "0" }));
            features.Raise("AfterPopulated", features.Object);
            Assert.Equal("ID0", processor.MemoryConfigIdentifier);
            Assert.Equal("ID0", mcu.Members["MemoryConfigIdentifier"]);
        }
    }
}
