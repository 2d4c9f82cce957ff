/*
 * Sends one API request as a Unity coroutine and hands the result back through a delegate. Each
 * pass builds a form with the session, request, option and check JSON, then posts it with WWW
 * while a frame-counted timeout runs. A transport error ends the exchange with a connection popup.
 * An empty or timed-out reply is retried or ends with a popup, depending on the retry counter. A
 * parsed reply is stored in GameStateManager before the API's own Receive coroutine runs. Whatever
 * the outcome, the delegate gets the final ResponseData, which may be null.
 */
using System.Collections;
using UnityEngine;
using System.Text;
using System.Diagnostics;
using System.Security.Cryptography;
using LitJson;

namespace Network {
	public class NetworkRequest : MonoBehaviour {
		/// <summary>
		/// Seconds to wait for a reply, counted down by Time.deltaTime on each frame.
		/// </summary>
		private const float cfTIMEOUT = 60f;

		/// <summary>
		/// session更新用カウンタ
		/// </summary>
		private int m_iSesCountRetry = 0;
		/// <summary>
		/// レスポンスNULL時のリトライ回数
		/// </summary>
		private int m_iRetry = -1;

		class Option {
			public Option() {
				common = new Common();
			}

			public Common common { set; get; }

			public class Common {
				public Common() {
				}


				public int gz { set; get; }
			}
		};


		/// <summary>
		/// Loops until a response is parsed or the retry counter reaches 0. An error path leaves
		/// through break, skipping the loop test. The caller must start this with StartCoroutine,
		/// because it yields while waiting.
		/// </summary>
		public IEnumerator Send( APIBase api, ReceiveEvent del, bool dbg = false ) {
			ResponseData dt = null;
			bool exit = false;
			do {
				WWWForm form = new WWWForm();

				form.headers[ "Content-Encoding" ] = "deflate";

				Option op = new Option();

				string sesJSON = api.GetSesJson();
				string resJSON = api.GetResJson();
				// The check value is computed from the request JSON alone, so the session and
				// option fields do not affect it.
				string chkJSON = GetResJsonHash( resJSON );
				string dbgJSON = api.GetDebugJson();
				string opJSON = JsonMapper.ToJson( op );

				// The debug JSON is sent only when dbg is true, but it is always written to the
				// log.
				if ( dbg ) {
					form.AddField( "json_dbg", dbgJSON );
				}

				
				string dbgLog = string.Empty;
				
				form.AddField( "json_ses", sesJSON );
				
				dbgLog += api.GetURL() + " Start\r\nSession:\r\n" + sesJSON + "\r\n";
		
				form.AddField( "json_req", resJSON );
				dbgLog += "Res:\r\n" + resJSON;

				form.AddField( "json_opt", opJSON );

				form.AddField( "json_chk", chkJSON );
				dbgLog += "\r\nChk:\r\n" + chkJSON;

				dbgLog += "\r\nDbg:\r\n" + dbgJSON;
				
				Debug.Log( ELogType.eNETWORK, dbgLog );

				Stopwatch stopWatch = new Stopwatch();
				stopWatch.Start();
				
				using ( WWW w = new WWW( GameDefine.APIPath + api.GetURL(), form ) ) {
					// Counting frame time rather than wall time means the wait stretches when
					// frames are slow or the game is paused.
					float t = cfTIMEOUT;
					while ( !w.isDone ) {
						t -= Time.deltaTime;
						if ( t <= 0f ) {
							break;
						}

						ConnectingIcon.DispRequest();
						yield return null;
					}
					stopWatch.Stop();
					long sec = stopWatch.ElapsedMilliseconds;
					// Warns only about slow replies. Any reply taking 1000 ms or more is still
					// processed.
					if ( ( 1000 <= sec ) ) {
						Debug.LogWarning( ELogType.eNETWORK, "通信に時間がかかっています :" + sec + "msec\r\n" + api.GetURL() );
					}
					exit = false;
					// A transport error ends the exchange at once, without retrying. The popup is
					// added to any earlier response, or to a new one.
					if ( !string.IsNullOrEmpty( w.error ) ) {
						if ( dt == null ) {
							dt = new ResponseData();
						}

						string msg = "サーバに接続できませんでした\r\n通信環境のいいところなどで再度お試しください";

						if ( string.IsNullOrEmpty( w.error ) ) {
							msg = "接続失敗";
						}

						dt.AddPopup( "サーバに接続できませんでした", msg, (int)EDispPopupIcon.eCHECK, (int)API.ERROR_CODE.P31_EXT_NETWORK_ERROR );

						break;
					}	else if ( !w.isDone || string.IsNullOrEmpty( w.text ) ) {
						// When m_iRetry starts at -1, it never reaches 0, so an empty reply is
						// retried until one succeeds. A positive start allows that many passes
						// before the popup.
						if ( m_iRetry == 0 ) {
							dt = AddNoResponsePopup( dt );

							break;
						} else {
							Debug.Log( ELogType.eNETWORK, "レスポンスがなかったため、リトライします(" + api.GetType() + ")" );
						}
					}	else {
						string txt = w.text;

						// When gz is positive, the raw bytes are decompressed. If decompression
						// yields nothing, the plain text is used instead.
						if ( 0 < op.common.gz && w.bytes != null ) {
							txt = FileManager.LoadGZ( w.bytes );
							if ( string.IsNullOrEmpty( txt ) ) {
								txt = w.text;
							}
						}

						Debug.Log( ELogType.eNETWORK, api.ToString() + "\r\n" + txt );

						// Parsing runs through a separate component, and this coroutine waits
						// frame by frame until it finishes. The component's GameObject is
						// destroyed after its Data is read.
						NetworkAnalysisJson executer = NetworkAnalysisJson.Regist( txt, AnalysisJson );
						while ( executer.IsExec ) {
							yield return true;
						}

						dt = executer.Data;

						Destroy( executer.gameObject );

						// A response that could not be parsed is handled like an empty one.
						if ( dt == null ) {
							dt = AddNoResponsePopup( dt );
							break;
						}

						// The response is published and applied to game state even when it carries
						// an error, and this happens before Receive runs.
						GameStateManager.ResData = dt;

						GameStateManager.UpdateInfo();
						
						// Only responses without errors reach the API's Receive, and this
						// coroutine waits for it to finish. Both branches end the loop.
						if ( !dt.IsError( api.IsIgnoreSession ) ) {
							yield return StartCoroutine( api.Receive( dt ) );

							exit = true;
						}
						else {
							exit = true;
						}

						// The session counter goes up once for each parsed response, whether or
						// not it was an error.
						NetworkManager.SessionCounter++;
					}
					// A negative counter is left unchanged, so the -1 start never reaches the 0
					// that stops the loop.
					if ( 0 <= m_iRetry ) {
						m_iRetry--;
					}
				}
			} while ( ( !exit ) && ( m_iRetry != 0 ) );

			// The delegate is called on every exit path. It may receive null only if the loop
			// ended without setting dt.
			if ( del != null ) {
				del.Invoke( dt );
			}
		}


		/// <summary>
		/// 要求json からハッシュ値を作る
		/// </summary>
		/// <param name="resJSON"></param>
		/// <returns></returns>
		private string GetResJsonHash( string resJSON ) {
			// Builds the SHA-1 of the UTF-8 request JSON joined to a fixed suffix, written as 40
			// lowercase hex characters (20 bytes, two characters each).
			string strHash = string.Empty;

			SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider();

			byte[] hashValue = sha.ComputeHash( Encoding.UTF8.GetBytes( resJSON + "YOUR_REQUEST_SALT" ) );

			StringBuilder sb = new StringBuilder();

			for ( int i = 0; i < hashValue.Length; i++ ) {
				sb.AppendFormat( "{0:x2}", hashValue[ i ] );
			}

			strHash = sb.ToString();

			return strHash;
		}


		/// <summary>
		/// The popup for a server that gave no usable answer, added to the response (made when
		/// there is none yet).
		/// </summary>
		private static ResponseData AddNoResponsePopup( ResponseData dt ) {
			if ( dt == null ) {
				dt = new ResponseData();
			}

			dt.AddPopup( "サーバに接続できませんでした",
					"サーバに接続できませんでした\r\nタイトルに戻ります\r\n\r\nサーバ管理者に確認してください",
					(int)EDispPopupIcon.eWARNING,
					(int)API.ERROR_CODE.P31_EXT_NETWORK_ERROR
				);
			return dt;
		}

		/// <summary>
		/// Callback for the parser, so the parsed data reaches GameStateManager as well as the
		/// executer's Data.
		/// </summary>
		private void AnalysisJson( ResponseData res ) {
			GameStateManager.ResData = res;
		}


		private void SessionCountup() {
			m_iSesCountRetry++;
			NetworkManager.SessionCounter++;
		}
	}
}
