/*
 * Checks and downloads the "knowledge" resource group through ResmgrNative and keeps the current
 * step in resmgrState for callers to poll. StartCheck begins the check, OnInitFinish stores the
 * resources to fetch, OnDownLoad starts each download and DownLoadFinish marks completion. Update
 * passes every frame on to ResmgrNative.Instance.Update. The instance is made on first access and
 * kept across scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KnowledgeDownload : MonoBehaviour {

    bool haveVersion = true;

    private static KnowledgeDownload _instance;
    public static KnowledgeDownload instance {
        get {
            // If no instance exists yet, a new GameObject with this component is made;
            // DontDestroyOnLoad runs on every access.
            if (_instance == null) {
                _instance = new GameObject("KnowledgeDownload").AddComponent<KnowledgeDownload>();
            }
            DontDestroyOnLoad(_instance.gameObject);
            return _instance;
        }
    }

    public enum ResmgrState {
        null_state = 0,
        check,
        check_finish,
        update,
        update_finish,
    }
    private IEnumerable<LocalVersion.ResInfo> m_Downlist = null;

    private ResmgrState m_ResmgrState;
    public ResmgrState resmgrState {
        get {
            return m_ResmgrState;
        }
        set {
            m_ResmgrState = value;
        }
    }

	public void StartCheck() {
        List<string> res = new List<string> { "knowledge" };
        // Checks only the "knowledge" resource group; the state becomes check before the callback
        // can report back. The setting KNOWLEDGE_SERVER, when set, replaces the server's address.
        ResmgrNative.Instance.BeginInit(System.Environment.GetEnvironmentVariable("KNOWLEDGE_SERVER") ?? "http://203.0.113.10/ParkingSchool/Knowledge/", OnInitFinish, res, 3, true);
        m_ResmgrState = ResmgrState.check;
	}

    void OnInitFinish(System.Exception err) {

        // On failure the error is only logged, the state stays check and m_Downlist is left
        // unchanged.
        if (err == null) {
            ResmgrNative.Instance.taskState.Clear();
            m_ResmgrState = ResmgrState.check_finish;
            List<string> res = new List<string> { "knowledge" };
            m_Downlist = ResmgrNative.Instance.GetNeedDownloadRes(res);
        } else {
            Debug.LogError("err.Message  = " + err.Message);
        }
    }


    /// <summary>
    /// Must run after a successful OnInitFinish; while m_Downlist is still null, the foreach throws
    /// a NullReferenceException.
    /// </summary>
    public void OnDownLoad() {

        ResmgrNative.Instance.taskState.tasksize = 0;
        foreach (var info in m_Downlist) {
            info.Download(null, true);
        }

        ResmgrNative.Instance.WaitForTaskFinish(DownLoadFinish);
        m_ResmgrState = ResmgrState.update;
    }

    void Update() {
        ResmgrNative.Instance.Update();
    }

    /// <summary>
    /// Repeated finish calls leave the state at update_finish.
    /// </summary>
    void DownLoadFinish() {

        if (m_ResmgrState != ResmgrState.update_finish) {
            m_ResmgrState = ResmgrState.update_finish;
        }
    }
}
