using UnityEngine;

/// <summary>
/// класс управляющий параметрами поворота по Y
/// </summary>
public class ControlY : MonoBehaviour
{
    /// <summary>
    /// значение для ограничения по Y
    /// </summary>
    private float minimumY = -75F;

    /// <summary>
    /// значение для ограничения по Y
    /// </summary>
    private float maximumY = 80F;

    /// <summary>
    /// свойство , которое устанавливает на какайто кол-во RotationY и удерживает его в границах
    /// </summary>
    public float RotationY
    {
        get
        {
            return rotationY;
        }
        set
        {
            // The setter adds a delta instead of assigning, so each write turns further from the
            // current angle.
            rotationY += value;
            // Kept between -75 and 80 degrees, e.g. 78 plus 5 gives 80.
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
        }
    }
    /// <summary>
    /// кол-во для поворота по Y
    /// </summary>
    float rotationY;
}
