/*
 * Shared message constants. The Argument_ messages and ServiceMissing are composite format strings
 * whose {0} takes a name; for example, string.Format(Argument_EmptyArray, "points") gives "points
 * must contain at least one element."
 */
namespace Brimeto.Ems.Cross
{
    [Code(Developers.Peter)]
    public static class Strings
    {
        public const string Argument_EmptyArray = "{0} must contain at least one element.";
        public const string Argument_EmptyString = "{0} cannot be an empty string (\"\") or start with the null character.";
        public const string Argument_NullElement = "{0} cannot contain a null (Nothing in Visual Basic) element.";
        public const string Argument_Whitespace = "{0} cannot consist entirely of white space characters.";

        public const string InternalExceptionMessage = "An internal error occurred. Please contact customer support.";
        public const string ServiceMissing = "Cannot find an instance of the {0} service.";
    }
}
