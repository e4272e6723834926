using UnityEngine;
using TELRELIN.Network.Protocols;
using TELRELIN.NetworkTasks;
using Oblefen.Tasks;

/// <summary>
/// Shown when the connection is lost: OK sends m_Packet again (which reconnects first), or,
/// with no packet, reconnects.
/// </summary>
public class RePostPacketWnd : GeneralWnd<RePostPacketWnd>
{
    public GameObject m_OK;
    [HideInInspector]
    public ProtocolBase m_Packet;

    void Start()
    {
        UIEventListener.Get(m_OK).onClick += OnOK;
    }

    void OnOK(GameObject go)
    {
        ProtocolBase packet = m_Packet;
        DestroyWnd();
        if (packet != null)
            NetworkTask.PostPacket(packet);
        else if (MainTask.m_MainTask != null)
            MainTask.m_MainTask.Reconnect();
    }
}
