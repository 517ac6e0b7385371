/*
 * Outcome codes for an API call; None is the zero default.
 */
namespace NorlaNor.Common
{
    public enum ApiCallStatus
    {
        None,
        Ok,
        Error,
    }
}
