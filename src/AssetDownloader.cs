using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class VersionData {
    /// <summary>
    /// Once true, IsNeedDownload treats an existing local file as current and skips hashing it.
    /// </summary>
    public bool download{ get; set; }

    /// <summary>
    /// When false, the entry is an asset bundle: ".unity3d" is added to its file name, and it is
    /// recorded in the asset bundle version list instead of the raw asset list.
    /// </summary>
    public bool raw{ get; set; }

    public int timing{ get; set; }

    public string path{ get; set; }

    public string hash{ get; set; }

    public bool required{ get; set; }

    /// <summary>
    /// Values above 1 make DownloadAsset fetch the file as numbered parts through Combine; 0 or 1
    /// fetches a single file.
    /// </summary>
    public int split_num{ get; set; }
}

public class VersionList {
    public bool update{ get; set; }

    public System.DateTime lastupdate{ get; set; }

    public int count{ get; set; }

    public VersionData[] list{ get; set; }

    /// <summary>
    /// Returns the first entry whose path compares equal with string.CompareTo, or null when none
    /// does; list must be non-null.
    /// </summary>
    public VersionData Find(string path) {
        for (int i = 0;i < this.list.Length; i++) {
            if (path.CompareTo(this.list[i].path) == 0) {
                return this.list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Keeps entries whose timing equals the enum's integer value, in list order; returns an empty
    /// array when nothing matches.
    /// </summary>
    public VersionData[] GetTimingList(EAssetDownloadTiming timing) {
        List<VersionData> result = new List<VersionData>();
        int timingCode = (int)timing;
        for (int i = 0; i < this.list.Length; i++) {
            if (timingCode == this.list[i].timing) {
                result.Add(this.list[i]);
            }
        }

        return result.ToArray();
    }
}

public class VersionHeader {
    public System.DateTime lastupdate{ get; set; }

    public string path{ get; set; }

    public string hash{ get; set; }
}

public class VersionHeaderList {
    public int count{ get; set; }

    public VersionHeader[] list{ get; set; }
}

/// <summary>
/// Subclasses replace the Download coroutine; this base version ends at once with eSUCCESS.
/// </summary>
public class AssetDownloader : MonoBehaviour {

    protected const float cfTIMEOUT = 20f;

    /// <summary>
    /// Set true by SetResult and polled by callers through IsEnd.
    /// </summary>
    protected bool m_bEnd = false;

    /// <summary>
    /// When true, _Check queues every entry for download, regardless of the entry's own required
    /// flag or local state.
    /// </summary>
    protected bool m_bRequired = false;

    /// <summary>
    /// _Download checks this only after a file finishes, so files already in flight still complete
    /// before the run ends.
    /// </summary>
    protected bool m_bCancel = false;

    protected float m_fProgress = 0f;

    /// <summary>
    /// Counts parts, not entries: a split entry adds its split_num, so progress moves per part.
    /// </summary>
    protected int m_iFileNum = 0;

    protected int m_iCompleteNum = 0;

    protected string m_sError = string.Empty;

    protected EDownloadResult m_eResult = EDownloadResult.eNONE;

    protected string m_sInfo = string.Empty;

    public string Info {
        get { return m_sInfo; }
    }

    public float Progress {
        get { return m_fProgress; }
    }

    public int FileNum {
        get { return m_iFileNum; }
    }

    public int CompleteNum {
        get { return m_iCompleteNum; }
    }

    public bool Required {
        get { return m_bRequired; }
        set { m_bRequired = value; }
    }

    public bool IsEnd {
        get { return m_bEnd; }
    }

    public EDownloadResult Result {
        get { return m_eResult; }
    }

    public string ErrorMsg {
        get { return m_sError; }
    }
    
    // キャンセルだけはシャーっとできるように
    public void Cancel() {
        m_bCancel = true;
    }
    // ダウンロード開始
    public void DownloadStart() {
        // Clears the previous result and error before the coroutine starts, so IsEnd and Result
        // don't report the last run.
        m_eResult = EDownloadResult.eNONE;
        m_sError = string.Empty;
        m_bEnd = false;
        StartCoroutine(Download());
    }

    protected virtual IEnumerator Download() {

        this.SetResult(EDownloadResult.eSUCCESS);

        yield break;

    }

    /// <summary>
    /// Always marks the run as ended, even for eNONE; AssetDownloaderEx.Download resets m_bEnd
    /// right after calling this with eNONE.
    /// </summary>
    public virtual void SetResult(EDownloadResult ret) {
        m_bEnd = true;
        m_eResult = ret;
    }

    public static bool IsNeedDownload(VersionData data) {

        // 開始させるディレクトリ
        string path = data.path;

        // 拡張子
        if (!data.raw) {
            // Bundles are stored locally with the .unity3d extension, so the existence check must
            // use the same name.
            path += ".unity3d";
        }

        // ファイルの存在チェック
        string localPath = GameDefine.GetAssetFullPath(path);
        // A missing local file always needs a download, whatever the flags say.
        if (!FileManager.IsExist(localPath)) {
            Debug.Log("ファイルがない \r\n" + localPath + "\r\n" + path);
            return true;
        }

        // ダウンロードしたかどうかのチェックをしない場合
        if (!data.download) {
            // Only entries not yet marked as downloaded are hashed. On a match the passed entry is
            // mutated to download = true, so later calls for the same object skip the hash.
            string md5 = Util.ToMD5HashStringFromBinary(localPath);
            if (data.hash.CompareTo(md5) != 0) {
                Debug.Log("ファイルの差分があった \r\n" + data.hash + "\r\n" + md5);
                return true;
            }
            data.download = true;
        }

        // Reached when the file exists and was either already marked downloaded or matched its
        // hash.
        return false;

    }

};

/// <summary>
/// Runs in two steps: Check fills m_vDownloadList from GameStateManager.VersionDataList, then
/// Download starts up to ciMULTI_COUNT worker coroutines that take entries from that list through a
/// shared index.
/// </summary>
public class AssetDownloaderEx : AssetDownloader {

    /// <summary>
    /// ダウンロード情報
    /// </summary>
    protected class DownloadInfo {

        public VersionData data;
        /// <summary>
        /// Stays eNONE on success; any other value marks this file as failed and stops its worker.
        /// </summary>
        public EDownloadResult result;

        public DownloadInfo( VersionData _data ) {
            this.data = _data;
            this.result = EDownloadResult.eNONE;
        }
    }

    

    private const int ciMULTI_COUNT = 3;

    /// <summary>
    /// Each worker reads and advances this before its first yield, so on Unity's single main thread
    /// no two workers take the same entry.
    /// </summary>
    private int m_iIndex = 0;

    private bool m_bExec = false;

    private List<VersionData> m_vDownloadList = new List<VersionData>();

    /// <summary>
    /// Holds the files in flight; the worker that finds it empty after finishing is the one that
    /// reports success.
    /// </summary>
    private List<DownloadInfo> m_vExecList = new List<DownloadInfo>();

    public bool IsExec {
        get { return m_bExec; }
    }

    /// <summary>
    /// Recomputes progress each frame from the counters; the guard avoids dividing by zero before
    /// _Check sets m_iFileNum.
    /// </summary>
    void Update() {
        if (0 < this.m_iFileNum) {
            this.m_fProgress = (float)this.m_iCompleteNum / (float)this.m_iFileNum;
        }
    }

    public void Check() {
        StartCoroutine(_Check());
    }

    /// <summary>
    /// The new modifier hides the base IEnumerator Download, so DownloadStart still runs the base
    /// coroutine, not this method.
    /// </summary>
    new public void Download() {

        // Resets m_eResult to eNONE, which workers use to see whether another worker already
        // failed; because SetResult also sets m_bEnd, m_bEnd is cleared again below.
        this.SetResult(EDownloadResult.eNONE);

        this.m_iIndex = 0;

        this.m_bEnd = false;
        this.m_bExec = true;

        // Example: 5 queued entries start 3 workers, 2 entries start 2, and 0 entries start none
        // and report success immediately.
        int maxcon = Mathf.Clamp(this.m_vDownloadList.Count, 0, AssetDownloaderEx.ciMULTI_COUNT);

        Debug.LogWarning("ダウンロード開始 : " + this.m_vDownloadList.Count + "ファイル\r\n同時接続数 : " + maxcon);
        for (int i = 0; i < maxcon; i++) {
            // ダウンロードタスク開始
            StartCoroutine(_Download());
        }

        if (0 >= maxcon) {
            this.SetResult(EDownloadResult.eSUCCESS);
        }

    }

    /// <summary>
    /// Keyed by path, so a later entry with the same path replaces an earlier one.
    /// </summary>
    private void RegistVersionInfo(VersionData data) {
        if (!data.raw) {
            GameStateManager.AssetBundleVersionList[data.path] = data;
        } else {
            GameStateManager.RawAssetVersionList[data.path] = data;
        }
    }

    private IEnumerator _Check() {

        // 初期化
        this.m_bExec = true;
        this.m_bCancel = false;
        this.m_bEnd = false;

        this.m_fProgress = 0f;

        // バージョン情報チェック
        AssetDownloader_VersionInfo.UpdateRequest();
        // Polls once per frame until the version info request ends; any non-success result is
        // passed through as this component's result.
        while (!AssetDownloader_VersionInfo.Instance.IsEnd) {
            yield return true;
        }
        if (AssetDownloader_VersionInfo.DownloadResult != EDownloadResult.eSUCCESS) {
            this.m_bExec = false;
            this.SetResult(AssetDownloader_VersionInfo.DownloadResult);
            yield break;
        }

        this.m_sInfo = "更新のあるデータをチェックしています";

        // チェックするファイル数
        this.m_iFileNum = 0;
        this.m_iCompleteNum = 0;

        for (int ti = 0; ti < GameStateManager.VersionDataList.Count; ti++) {
            for (int i = 0; i < GameStateManager.VersionDataList[ti].count; i++) {
                VersionData data = GameStateManager.VersionDataList[ti].list[i];

                // 必須
                if (data.required || this.m_bRequired) {
                    // ダウンロードが必要
                    if (this.m_bRequired || AssetDownloader.IsNeedDownload(data)) {
                        // ダウンロードリストに入れる
                        this.m_vDownloadList.Add(data);
                        // チェックファイル数
                        if (0 < data.split_num) {
                            // Example: queued entries with split_num 0, 1 and 4 give m_iFileNum 1
                            // + 1 + 4 = 6.
                            this.m_iFileNum += data.split_num;
                        } else {
                            this.m_iFileNum++;
                        }
                    } else {
                        // バージョン管理リストなどにファイル情報書き込み
                        this.RegistVersionInfo(data);
                    }
                } else {
                    // バージョン管理リストなどにファイル情報書き込み
                    this.RegistVersionInfo(data);
                }
            }

            // Yields once per version list, spreading a large scan over several frames.
            yield return true;
        }

        // end
        this.m_sInfo = "完了しました";
        this.m_bExec = false;
        this.m_bEnd = true;
        this.SetResult(EDownloadResult.eSUCCESS);

    }

    private IEnumerator _Download() {

        this.m_sInfo = "データをダウンロードしています...";

        // 対象の引く
        VersionData data = this.m_vDownloadList[this.m_iIndex];
        // Registering the entry and advancing m_iIndex happen before any yield, which keeps
        // concurrent workers on distinct entries.
        DownloadInfo info = new DownloadInfo(data);
        this.m_vExecList.Add(info);
        this.m_iIndex++;

        // アセットのダウンロード
        yield return StartCoroutine(DownloadAsset(info));

        // リストから外す
        this.m_vExecList.Remove(info);

        // ダウンロード失敗
        if (info.result != EDownloadResult.eNONE || m_eResult != EDownloadResult.eNONE) {
            // This file's own failure takes precedence over a result set by another worker; either
            // way this worker stops without taking another entry.
            this.SetResult(info.result != EDownloadResult.eNONE ? info.result : m_eResult);
            this.m_bExec = false;
            yield break;
        }

        // 次のダウンロード
        if (this.m_vDownloadList.Count <= this.m_iIndex || this.m_bCancel) {
            // 実行中の処理が終わったタイミングで完了にする
            if (this.m_vExecList.Count == 0) {
                // With cancel set, remaining entries are never started; success is reported only
                // once the last in-flight file finishes.
                this.m_bExec = false;

                // 完了表示
                this.m_fProgress = 1f;
                this.SetResult(EDownloadResult.eSUCCESS);
            }
        } else {
            // 次のダウンロードを開始
            StartCoroutine(_Download());
        }

    }

    
    protected IEnumerator DownloadAsset(DownloadInfo info) {

        // 1ファイル分のデータを取得する
        VersionData data = info.data;

        // アセットフォルダ外を指すパスは扱わない
        if (!AssetDownloaderEx.IsRelativeAssetPath(data.path)) {
            // Rejected paths never reach URL or save path construction; the failure is reported
            // through info.result like a download error.
            Debug.LogError("不正なパス\r\n" + data.path);
            this.m_sError = "データのダウンロードに失敗しました";
            info.result = EDownloadResult.eFAILED;
            yield break;
        }

        string fullpath = data.path;
        string downloadPath = GameDefine.AssetPath; //サーバーからダウンロードする時のパス
        string downloadFileName = data.path;
        
        if (!data.raw) {
            fullpath += ".unity3d";
            downloadFileName += ".unity3d";
        }
        downloadPath += GameDefine.GetAssetFileName(downloadFileName, false); //ダウンロードするファイルのフルパス

		// Backslashes from the built path are turned into forward slashes for use in the URL.
		downloadPath = downloadPath.Replace("\\", "/");
        // Uses the same extended name as IsNeedDownload's existence check, so the file written
        // here is the one later checks find.
        string savePath = GameDefine.GetAssetFullPath(fullpath); //最終的保存場所のフルパス

        // 保存するディレクトリの存在チェック
        string dir = Path.GetDirectoryName(savePath);
        // Creates missing parent folders so both WriteAllBytes and the append stream in Combine
        // have a target.
        if (!Directory.Exists(dir)) {
            Directory.CreateDirectory(dir);
        }
        // ダウンロードが必要
        if (AssetDownloader.IsNeedDownload(data)) {

            if (1 < data.split_num) {
                yield return StartCoroutine(Combine(fullpath, downloadPath, savePath, data.split_num, data.hash, data.raw, info));

            } else {
                // ファイルのダウンロード処理
                yield return StartCoroutine(this.DownloadFile(downloadPath, savePath, data.hash, info));
            }

		    data.download = true; 

        } else {
            if (1 < data.split_num) {
                // An up-to-date file still advances progress by the same weight _Check gave it, so
                // the counter can reach m_iFileNum.
                this.m_iCompleteNum += data.split_num;
            } else {
                this.m_iCompleteNum++;
            }
        }

        // ダウンロードが成功している場合
        if (info.result == EDownloadResult.eNONE) {

            // バージョン管理
            if (!data.raw) {
                GameStateManager.AssetBundleVersionList[data.path] = data;
            } else {
                GameStateManager.RawAssetVersionList[data.path] = data;
            }

            // Example: with 2 of 6 parts complete, progress becomes 2 / 6 ≈ 0.33.
            this.m_fProgress = (float)this.m_iCompleteNum / (float)this.m_iFileNum;
        }

    }

    private static bool IsRelativeAssetPath(string path) {
        // Rejects empty and rooted paths, and any path with a colon, such as a drive letter or URL
        // scheme.
        if (string.IsNullOrEmpty(path) || Path.IsPathRooted(path) || path.IndexOf(':') >= 0) {
            return false;
        }
        // Splits on both separators, so "a\..\b" is caught as well as "a/../b".
        foreach (string segment in path.Split('/', '\\')) {
            if (segment == "..") {
                return false;
            }
        }
        return true;
    }

    private IEnumerator DownloadFile(string downloadPath, string savePath, string hash, DownloadInfo info) {

        // 1ファイル分のデータを取得する
        string path = downloadPath + "?time=" + hash;
        // The hash is added as a query value, so a changed hash produces a different URL; the
        // using block disposes the request afterwards.
        using (WWW w = new WWW(path)) {
            yield return w;
            if (string.IsNullOrEmpty(w.error)) {
                // The downloaded bytes are hashed before anything is written, so a body with a
                // mismatching hash never reaches the save path.
                string md5 = Util.ToMD5HashStringFromBinary(w.bytes);
                if (hash.CompareTo(md5) == 0) {
                    // FileLoadException derives from IOException, so it must be caught first; it
                    // maps to eVERSION_ERROR, while other IO errors map to eFAILED.
                    try {
                        this.m_iCompleteNum++;
                        File.WriteAllBytes(savePath, w.bytes);
                    } catch (FileLoadException ex) {
                        Debug.Log("ファイルの保存に失敗しました\r\n" + ex.Message);
                        this.m_sError = "ファイルの保存に失敗しました\r\nディスク容量などをご確認ください";
                        info.result = EDownloadResult.eVERSION_ERROR;
                    } catch (IOException ex) {
                        Debug.Log("ファイルの保存に失敗しました\r\n" + ex.Message);
                        this.m_sError = "ファイルの保存に失敗しました\r\nディスク容量などをご確認ください";
                        info.result = EDownloadResult.eFAILED;
                    }
                } else {
                    Debug.Log("ファイルのhash値が一致しません\r\n header:" + hash + "\r\nfile:" + md5);
                    this.m_sError = "ファイルが破損しています";
                    info.result = EDownloadResult.eVERSION_ERROR;
                }
            } else {
                //ダウンロードに失敗しました
                this.m_sError = "データのダウンロードに失敗しました\r\n\r\n" + w.error;
                Debug.LogError("受信失敗\r\n" + w.error);
                info.result = EDownloadResult.eFAILED;
            }
        }
    }

    private IEnumerator Combine(string fullpath, string downloadPath, string savePath, int combNum, string hash, bool raw, DownloadInfo info) {

        int completeNum = 0;
        for (int n = 0; n < combNum; n++) {
            // 1ファイル分のデータを取得する
            string path = downloadPath + "." + n.ToString("D2") + "?time=" + hash;
            // Each part URL adds a two-digit index before the query, e.g. part 3 becomes
            // "<downloadPath>.03?time=<hash>".
            using (WWW w = new WWW(path)) {
                yield return w;
                // Any failed part ends the loop, which leaves completeNum short of combNum, so the
                // result below becomes eFAILED.
                if (!string.IsNullOrEmpty(w.error)) {
                    this.m_sError = "データのダウンロードに失敗しました";
                    Debug.LogError("受信失敗\r\n" + w.error);
                    w.Dispose();
                    break;
                } else {
                    // Part 0 creates or overwrites the file and later parts append to it, so parts
                    // must be written in order, which this sequential loop ensures.
                    if (n == 0) {
                        // 新規作成する場合
                        Debug.Log("新規書き込み \r\n" + w.url);

                        try {

                            byte[] wb = null;
                            if (!raw) {
                                // Bundle parts go through FileManager.LoadBytes before writing;
                                // raw parts are written as received.
                                wb = FileManager.LoadBytes(w.bytes, string.Empty);

                            } else {
                                wb = w.bytes;

                            }
                            File.WriteAllBytes(savePath, wb);
                            this.m_iCompleteNum += 1;

                        } catch (IOException ex) {

                            Debug.LogWarning("保存に失敗\r\n" + ex.Message);
                            this.m_sError = "ファイルの保存に失敗しました\r\nディスク容量などをご確認ください";
                            break;

                        }

                    } else {
                        // 追加書き込みする場合
                        Debug.Log("追加書き込み \r\n" + w.url);

                        try {

                            byte[] wb = null;
                            if (!raw) {
                                wb = FileManager.LoadBytes(w.bytes, string.Empty);

                            } else {
                                wb = w.bytes;
                            }
                            using (FileStream fs = new FileStream(savePath, FileMode.Append, FileAccess.Write)) {
                                int writeSize = wb.Length;
                                fs.Write(wb, 0, writeSize);
                                fs.Close();
                            }

                            this.m_iCompleteNum += 1;

                        } catch (IOException ex) {
                            Debug.LogWarning("保存に失敗\r\n" + ex.Message);
                            this.m_sError = "ファイルの保存に失敗しました\r\nディスク容量などをご確認ください";
                            break;

                        }
                    }

                    // Counts only parts that were both received and written.
                    completeNum++;
                    w.Dispose();
                }
            }
        }

        // 最後までダウンロードできていない
        if (combNum != completeNum) {
            info.result = EDownloadResult.eFAILED;
            yield break;
        }

        // hash値の確認
        string md5 = string.Empty;
        // The hash is checked once over the assembled file on disk, not per part.
        md5 = Util.ToMD5HashStringFromBinary(savePath);
        if (hash.CompareTo(md5) != 0) {
            Debug.Log("ファイルのhash値が一致しません\r\n header:" + hash + "\r\nfile:" + md5);
            this.m_sError = "ファイルが破損しています";
            info.result = EDownloadResult.eVERSION_ERROR;
        }
    }
};
