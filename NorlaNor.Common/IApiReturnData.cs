namespace NorlaNor.Common
{
    // Marker of every model that the NorlaNor API returns in ApiCallResult<T>.
    public interface IApiReturnData
    {
    }
}
