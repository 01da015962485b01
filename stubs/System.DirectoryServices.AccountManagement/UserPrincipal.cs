// Stand-in for System.DirectoryServices.AccountManagement.UserPrincipal (not shipped by Mono).
// Current is the account the process runs under, as on a machine outside a domain: a local account
// has no e-mail address in the directory, and its display name is the account name.
namespace System.DirectoryServices.AccountManagement
{
    public class UserPrincipal
    {
        private UserPrincipal(string name)
        {
            DisplayName = name;
        }

        public static UserPrincipal Current => new UserPrincipal(Environment.UserName);

        public string EmailAddress => null;

        public string DisplayName { get; }
    }
}
