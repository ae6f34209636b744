/*
 * Waits two seconds after the scene starts, then loads the scene named Init.
 */
using UnityEngine;
using System.Collections;

public class Egame : MonoBehaviour
{
    private void Start()
    {
        StartCoroutine(WaitEgame());
    }

    private IEnumerator WaitEgame()
    {
        yield return new WaitForSeconds(2);
        Application.LoadLevel("Init");
    }
}
