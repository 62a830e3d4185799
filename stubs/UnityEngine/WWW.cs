// Stand-in for Unity's WWW: a GET through the UnityWebRequest stand-in (this machine only), yieldable until done.
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        readonly UnityWebRequest m_Request;

        public WWW(string url)
        {
            m_Request = UnityWebRequest.Get(url);
            m_Request.SendWebRequest();
        }

        public override bool keepWaiting => !m_Request.isDone;

        // null when the request succeeded; "404 Not Found" style text for an HTTP error.
        public string error
        {
            get
            {
                if (!m_Request.isDone) return null;
                if (m_Request.isNetworkError) return m_Request.error;
                return m_Request.isHttpError ? m_Request.error.Substring("HTTP/1.1 ".Length) : null;
            }
        }

        // A blank texture: images are not decoded.
        public Texture2D texture => new Texture2D();

        public void Dispose() => m_Request.Dispose();
    }
}
