/*
 * Declares result contracts and callback types for a Facebook SDK layer. Every result interface
 * extends IResult, which carries error text, a parsed dictionary, the raw text and a cancelled
 * flag; each specialised result adds only the fields of its own call, such as a post id, a request
 * id or an access token. FacebookDelegate<T> is constrained to IResult, so a callback can only be
 * declared over one of these result types.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    /// <summary>
    /// Internal, so code outside the assembly cannot name it; Unknown is 0 and is therefore the
    /// value of any unset field of this type.
    /// </summary>
    internal enum FacebookUnityPlatform
    {
        Unknown,
        Android,
        IOS,
        WebGL,
        WebPlayer,
    }

    public delegate void HideUnityDelegate(bool isUnityShown);

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE,
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IAccessTokenRefreshResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
        string TargetUrl { get; }
        string Ref { get; }
        IDictionary<string, object> Extras { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    public interface IGraphResult : IResult
    {
        IList<object> ResultList { get; }
        Texture2D Texture { get; }
    }

    public interface IGroupCreateResult : IResult
    {
        string GroupId { get; }
    }

    /// <summary>
    /// Adds CallbackId on top of IResult and, being internal, stays hidden from callers outside the
    /// assembly.
    /// </summary>
    internal interface IInternalResult : IResult
    {
        string CallbackId { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IPayResult : IResult
    {
        long ErrorCode { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public delegate void InitDelegate();

    public enum OGActionType
    {
        SEND,
        ASKFOR,
        TURN,
    }

    public enum ShareDialogMode
    {
        AUTOMATIC,
        NATIVE,
        WEB,
        FEED,
    }
}
