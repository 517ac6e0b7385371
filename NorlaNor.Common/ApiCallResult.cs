/*
 * Result envelope for an API call: a status, an optional message, an error flag and a payload
 * whose type must implement IApiReturnData; an omitted payload is default(T), which is null for
 * reference types.
 */
using System;

namespace NorlaNor.Common
{
    public class ApiCallResult<T> where T : IApiReturnData
    {
        public ApiCallResult(
            ApiCallStatus status, 
            string message, 
            bool isError = false, 
            T returnData = default(T))
        {
            Status = status;
            Message = message;
            IsError = isError;
            ReturnData = returnData;
        }

        public ApiCallStatus Status { get; set; }

        public string Message { get; set; }

        public bool IsError { get; set; }

        public T ReturnData { get; set; }

        public override string ToString()
        {
            return String.Format("Status: {0}, Message: {1}, IsError: {2}, ReturnData: {3}", Status, Message, IsError, ReturnData);
        }

        /// <summary>
        /// Being a static in a generic class, each closed ApiCallResult&lt;T&gt; type has its own
        /// OK field, each holding status Ok, a null message and no payload.
        /// </summary>
        public static ApiCallResult<NullReturnData> OK = new ApiCallResult<NullReturnData>(ApiCallStatus.Ok, null);
    }
}
