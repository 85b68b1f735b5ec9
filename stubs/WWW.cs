// Stand-in for UnityEngine's WWW and WWWForm (Unity is the host and is not rebuilt): a real HTTP GET or
// form POST through HttpClient. A coroutine that yields a WWW waits until it is done. See README.md.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

		public void AddField( string fieldName, string value )
		{
			_fields.Add( new KeyValuePair<string, string>( fieldName, value ) );
		}
	}

	public class WWW : IDisposable
	{
		private static HttpClient _client = new HttpClient();
		private Task _request;

		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public string text { get { return bytes == null ? null : Encoding.UTF8.GetString( bytes ); } }
		public bool isDone { get { return _request.IsCompleted; } }

		public WWW( string url )
		{
			_request = receive( _client.GetAsync( url ) );
		}
		public WWW( string url, WWWForm form )
		{
			_request = receive( _client.PostAsync( url, new FormUrlEncodedContent( form._fields ) ) );
		}

		private async Task receive( Task<HttpResponseMessage> sending )
		{
			try {
				using( HttpResponseMessage response = await sending ) {
					bytes = await response.Content.ReadAsByteArrayAsync();
					if( !response.IsSuccessStatusCode )
						error = string.Format( "{0} {1}", (int)response.StatusCode, response.ReasonPhrase );
				}
			} catch( Exception e ) {
				error = e.Message;
			}
		}

		public void Dispose()
		{
			bytes = null;
		}
	}
}
