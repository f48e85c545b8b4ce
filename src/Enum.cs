/*
 * Lists the authorization kinds as a nested enum with fixed numeric values, each carrying a
 * Description attribute that holds a readable label.
 */
using System.ComponentModel;

namespace Galratix.Telvoto.Authenticator
{
    public class Enum
    {
        public Enum()
        {
        }

        public enum AuthorizationType
        {
            [Description("Credential Hash")]
            CredentialHash = 0,

            [Description("ReCaptcha")]
            ReCaptcha = 1,

            [Description("Serial Code")]
            SerialCode = 2,

            [Description("Password")]
            Password = 3
        }
    }
}
