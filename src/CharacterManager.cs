/*
 * Activates a listed character and unpauses time when the player with that index presses their
 * numbered Start button. Indices 1 to 4 are checked every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.Characters.ThirdPerson;

public class CharacterManager : MonoBehaviour
{
    public List<GameObject> Players;

    void Update()
    {
        for (var i = 1; i < 5; i++)
        {
            if (Input.GetButtonDown("Start" + i))
            {

                foreach (var player in Players)
                {
                    if (player.GetComponent<ThirdPersonUserControl>().PlayerIndex == i)
                    {
                        player.SetActive(true);
                        Time.timeScale = 1;
                    }
                }
            }
        }

    }
}
