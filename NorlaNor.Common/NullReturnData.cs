namespace NorlaNor.Common
{
    /// <summary>
    /// Payload type for results that carry no data.
    /// </summary>
    public class NullReturnData : IApiReturnData
    {
        // Just return null. We do not care.
    }
}
