/*
 * Declares delegate types that take two ulong values, one string, or nothing.
 */
namespace FunctionLibrary
{
    public delegate void UlongUlongDelegate(ulong param1, ulong param2);

    public delegate void StringDelegate(string param);

    public delegate void VoidEventHandler();
}
