using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Jitters the object at random for 0.3 seconds with an amplitude equal to the damage, then puts it
/// back.
/// </summary>
public class Shake : MonoBehaviour
{
    Vector3 startPosition;
    int shakes;

    public void ShakingTrigger(float dmgCard)
    {
        StartCoroutine(Shaking(dmgCard));
    }
    IEnumerator Shaking(float dmgsCard)
    {
        // The rest position is read only when no other shake is running, so an overlapping call
        // keeps it instead of capturing a shaken position.
        if (shakes++ == 0)
        {
            startPosition = this.transform.position;
        }
        float elapsedTime = 0.0f;

        while (elapsedTime < 0.3f)
        {
            elapsedTime += Time.deltaTime;
            float test = dmgsCard;
            // A damage of 2 moves the object up to 2 units from its rest position on each frame.
            this.transform.position = startPosition + Random.insideUnitSphere * test;
            yield return null;
        }

        shakes--;
        this.transform.position = startPosition;
    }

}
