/*
 * A MonoBehaviour whose start-game click handler, OnClickStartGame, currently does nothing when
 * invoked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

namespace KingdomDefense
{
  class UIEventScript : MonoBehaviour
  {
    public UIEventScript()
    {
    }

    public void OnClickStartGame()
    {
    }
  }
}
