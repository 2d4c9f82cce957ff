/*
 * Holds shared network constants: the connection-error message text and the retry count.
 */
using UnityEngine;

public static class NetworkDefine {
	//接続エラーメッセージ
	public const string csSERVER_DISCONECT = "サーバに接続できませんでした\r\n通信環境のいいところなどで再度お試しください";
	//リトライカウンター
	public static readonly int siRETRY_COUNT = 2;
}
