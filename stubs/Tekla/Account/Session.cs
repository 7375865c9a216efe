// Stand-in for Tekla's sign-in (Tekla.Account.Identity). Sign-in services are not rebuilt: nobody is ever signed in.
namespace Tekla.Account.Identity
{
    public class Session
    {
        private Session()
        {
        }

        /// <summary>The signed-in session; always null here, since nobody is signed in.</summary>
        public static Session Current => null;

        public UserIdentity UserIdentity => null;
    }

    public class UserIdentity
    {
        private UserIdentity()
        {
        }

        public string Id => string.Empty;
    }
}
