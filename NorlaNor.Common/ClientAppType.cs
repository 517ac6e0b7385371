/*
 * Client platforms; None is the zero default, which ClientAppVersion rejects.
 */
namespace NorlaNor.Common
{
    public enum ClientAppType
    {
        None, 
        Windows,
        WindowsPhone,
        Android,
    }
}
