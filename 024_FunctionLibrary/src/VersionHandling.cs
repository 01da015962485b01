using System;
using System.Linq;


namespace FunctionLibrary
{
    public class VersionHandling
    {
        public static Dorsavel.ETKA2LHandler.AMLVersion GetNewestAmlVersion()
        {
            // The newest AML version is always the one before last in the enumeration.

            Dorsavel.ETKA2LHandler.AMLVersion[] versions = ((Dorsavel.ETKA2LHandler.AMLVersion[]) Enum.GetValues(typeof(Dorsavel.ETKA2LHandler.AMLVersion)))
                .Distinct()
                .ToArray();

            // Relies on the enumeration holding at least two values, with the newest second to
            // last.
            return versions[versions.Length - 2];
        }
    }  
}
