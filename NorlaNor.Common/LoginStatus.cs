/*
 * Login-state payload; the parameterless constructor leaves IsLoggedIn at its default, false.
 */
namespace NorlaNor.Common
{
    public class LoginStatus : IApiReturnData
    {
        public bool IsLoggedIn { get; set; }

        public LoginStatus()
        {

        }

        public LoginStatus(bool isLoggedIn)
        {
            IsLoggedIn = isLoggedIn;
        }
    }
}
