/*
 * Animates a spell object: a material float falls from 1 each step and, once told to disappear,
 * rises again. After 0.6 s a moving spell plays travel particles and flies forward at Speed; a
 * static one is freed to physics, 1.2 s later starts disappearing with its use particles, and is
 * destroyed 2 s after that. Touching a Ground-tagged collider destroys it when ShouldDestroyOnHit
 * is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectSpell : MonoBehaviour
{
    private bool MoveFoward;
    public float Speed;
    public Rigidbody rg;

    [Header("CONDITIONS")]
    public bool ShouldDestroyOnHit;
    public bool ShouldMoveFoward;


    [Header("PARTICLES")]
    public ParticleSystem PartTravel;
    public ParticleSystem PartUse;

    public Material theMat;
    private bool DisapearGraph;
    private float speedTransition;
    private void Start()
    {
        speedTransition = 1;
        // Each spell fades its own copy of the material, so two spells alive at once keep their
        // own values.
        theMat = new Material(theMat);
        GetComponent<Renderer>().material = theMat;
        StartCoroutine(StartSpell());
    }

    private void FixedUpdate()
    {
        theMat.SetFloat("Vector1_c0568d88b4974566ae6c06b9ccfdb78f", speedTransition);

        // Falls by deltaTime+0.05 per step until at or below 0: from 1 with a 0.02 s step that
        // takes 15 steps, ending at -0.05; after DisapearGraph it rises with no cap.
        if (!DisapearGraph && speedTransition > 0)
        {
            speedTransition -= (Time.deltaTime + 0.05f);
        }
        else if (DisapearGraph)
        {

            speedTransition += Time.deltaTime + 0.05f;

        }
        if (MoveFoward)
        {

            transform.position += transform.forward * Time.deltaTime * Speed;

        }

    }

    public IEnumerator StartSpell()
    {
        yield return new WaitForSeconds(0.6f);

        if (ShouldMoveFoward)
        {
            PartTravel.Play();
            MoveFoward = true;
        }
        else
        {

            rg.constraints = RigidbodyConstraints.None;

            yield return new WaitForSeconds(1.2f);

            DisapearGraph = true;
            PartUse.Play();


            yield return new WaitForSeconds(2);

            Destroy(gameObject);

        }

    }

    private void OnCollisionEnter(Collision collision)
    {

        if(collision.collider.CompareTag("Ground") && ShouldDestroyOnHit)
        {
            Destroy(gameObject);
        }


    }


}
