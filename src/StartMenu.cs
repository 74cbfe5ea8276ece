/*
 * Pauses the game on load. On the first Start press it shows the first instruction, resumes time
 * and removes the menu.
 */
using UnityEngine;

public class StartMenu : MonoBehaviour
{

    public GameObject firstInstruction;
    void Start()
    {
        Time.timeScale = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Start"))
        {
            firstInstruction.SetActive(true);
            Time.timeScale = 1;
            Destroy(gameObject);
        }

    }
}
