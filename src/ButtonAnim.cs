/*
 * Slides a UI element 70 units right in local space after MouseEnter and back after MouseExit,
 * easing a share of the gap each fixed step.
 */
using UnityEngine;

public class ButtonAnim : MonoBehaviour
{
    public Vector3 PositionOriginal;
    public Vector3 PositionSelect;
    /// <summary>
    /// 1 eases toward PositionSelect, 0 toward PositionOriginal; any other value leaves the element
    /// where it is.
    /// </summary>
    public int isSelect;
    void Start()
    {
        PositionOriginal = this.transform.localPosition;
        PositionSelect = new Vector3(this.transform.localPosition.x + 70, this.transform.localPosition.y, this.transform.localPosition.z);
    }

    private void FixedUpdate()
    {
        if (isSelect == 1)
        {
            this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, PositionSelect, (10 * Time.deltaTime) + 0.01f);
        }
        else if (isSelect == 0)
        {
            this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, PositionOriginal, (10 * Time.deltaTime) + 0.01f);
        }
    }

    public void MouseEnter()
    {

        isSelect = 1;

    }

    public void MouseExit()
    {

        isSelect = 0;

    }

}
