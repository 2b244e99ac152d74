// Stand-in for Photon.PunBehaviour (PUN classic): a MonoBehaviour with photonView and the PUN callbacks src/ overrides.
// It derives from UnityEngine.MonoBehaviour directly: a Photon.MonoBehaviour type would make `MonoBehaviour`
// ambiguous in src/ files that have both `using UnityEngine;` and `using Photon;`.
namespace Photon
{
    public class PunBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }

        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
        public virtual void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) { }
        public virtual void OnDisconnectedFromPhoton() { }
    }
}
