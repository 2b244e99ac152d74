// Stand-in for PUN classic's PhotonView: the network identity of an instantiated object and its RPC sender.
using UnityEngine;

public class PhotonView : MonoBehaviour
{
    internal int viewID;

    public int ownerId { get; internal set; }
    public PhotonPlayer owner { get { return PhotonNetwork.FindPlayer(ownerId); } }
    public bool isMine { get { return ownerId == PhotonNetwork.player.ID; } }

    // Runs the [PunRPC] method at once (synchronously) on this object's components when the target
    // includes this client (All; MasterClient when this client is master), as PUN does for local
    // targets. Copies for other clients are only logged (PhotonNetwork.StandInRPCLog): stand-in
    // remote players run no code.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (PhotonNetwork.room == null)
        {
            Debug.LogWarning("[photon] RPC " + methodName + " dropped: not in a room");
            return;
        }
        PhotonNetwork.StandInRPCLog.Add(methodName + " " + target);
        bool local = target == PhotonTargets.All || (target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient);
        Debug.Log("[photon] RPC " + methodName + " -> " + target + (local ? " (runs here)" : ""));
        if (local)
            PhotonNetwork.ExecuteRpc(this, methodName, parameters ?? new object[0]);
    }
}
