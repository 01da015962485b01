/*
 * Compares two objects property by property through reflection, using each value's ToString text;
 * either argument null gives an empty result.
 */
using System.Collections.Generic;
using System.Reflection;

namespace FunctionLibrary
{
    public static class InstanceComparer
    {
        public static Dictionary<string, string> GetDifferences<TInstance>(TInstance first, TInstance second, bool ignoreCase)
            where TInstance : class
        {
            var differences = new Dictionary<string, string>();

            if (first == null || second == null)
            {
                return differences;
            }

            // Properties come from the declared type TInstance, not the runtime type, so members
            // only a subclass adds are not compared.
            var properties = typeof(TInstance).GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach (PropertyInfo property in properties)
            {
                string firstValue = property.GetValue(first)?.ToString();
                string secondValue = property.GetValue(second)?.ToString();

                if (string.Compare(firstValue, secondValue, ignoreCase) != 0)
                {
                    // The map keeps the second object's value, e.g. Name "a" against "A" with
                    // ignoreCase false yields Name -> "A".
                    differences.Add(property.Name, secondValue);
                }
            }

            return differences;
        }
    }
}
