/*
 * Declares one source of an IWebProxy for the client's construction.
 */
namespace NorlaNor.Translation.MicrosoftTranslatorClient
{
    using System.Net;

    public interface IProxyProvider
    {
        IWebProxy GetProxy();
    }
}
