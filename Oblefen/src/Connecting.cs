using System.Collections;
using UnityEngine;
using TELRELIN.NetworkTasks;
using TELRELIN.Tasks.Base;

/// <summary>
/// The waiting indicator shown while a request is out. Its coroutine m_Coroutine starts with it;
/// D_Disconnected takes a wait longer than m_nMaxTime seconds as a lost connection.
/// </summary>
public class Connecting : MonoBehaviour
{
    public float m_nMaxTime = 5f;
    public string m_Coroutine = string.Empty;

    void Start()
    {
        if (!string.IsNullOrEmpty(m_Coroutine))
            StartCoroutine(m_Coroutine);
    }

    IEnumerator D_Disconnected()
    {
        yield return new WaitForSeconds(m_nMaxTime);
        if (NetworkTask.m_Connecting == this)
            NetworkTask.DestroyConnectingObject();
        if (GData.taskScheduler != null && GData.GetTask(TaskType.NetworkTask) != null)
            GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_Disconnect, null);
    }
}
