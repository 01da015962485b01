/*
 * Lists registration outcomes: success first, then three kinds of failure.
 */
namespace FunctionLibrary
{
    public enum RegistrationResult
    {
        RegistrationOK,
        FileNotFound,
        FileNoCOMServer,
        RegistrationFailed
    };
}
