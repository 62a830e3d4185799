// Stand-in for Facebook SDK's result interfaces and AccessToken.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IResult
    {
        /// <summary>
        /// Only the dictionary is carried; the SDK's IResult also has Error, Cancelled and
        /// RawResult.
        /// </summary>
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IGraphResult : IResult { }

    internal sealed class FBResult : ILoginResult, IGraphResult
    {
        public IDictionary<string, object> ResultDictionary { get; }
        public FBResult(IDictionary<string, object> result) { ResultDictionary = result; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; }

        internal AccessToken(string userId) { UserId = userId; }
    }
}
