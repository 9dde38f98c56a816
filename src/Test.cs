/*
 * On each Space key press, spawns a copy of ObjectSpell at PositionSpawn's x and z but at height
 * 4, then turns it to face Target.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    public GameObject ObjectSpell;

    public Transform PositionSpawn;
    public Transform Target;
    
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            var Spell = Instantiate(ObjectSpell, PositionSpawn.position, Quaternion.Euler(0,0,0));
            // The spawn height is replaced by 4 while x and z are kept.
            Spell.transform.position = new Vector3(PositionSpawn.position.x,4,PositionSpawn.position.z);
            
            Spell.transform.LookAt(Target);
        }
    }

    void test()
    {
        Debug.Log("test");
    }

}
