/*
 * Declares an empty internal class with no members.
 */
namespace FunctionLibrary
{
  class SonarTestClass
  {
  }
}
