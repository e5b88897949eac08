using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// класс управляющий поворотом камеры на карте с помощью эл. управления
/// </summary>
public class CameraControl : MonoBehaviour
{
    /// <summary>
    /// скрипт GameManager
    /// </summary>
    GameManager gManager;

    /// <summary>
    /// переменная отвечающая за управление тачем
    /// </summary>
    public dfMobileTouchInputSource touches;

    /// <summary>
    /// transform игрока
    /// </summary>
    Transform player;

    /// <summary>
    /// transform камеры
    /// </summary>
    Transform camera;

    /// <summary>
    /// скрипт использующийся для контроля вращения по Y
    /// </summary>
    ControlY conY;

    /// <summary>
    /// если true движение под пальцем началось
    /// </summary>
    bool move;

    /// <summary>
    /// вращение по y
    /// </summary>
    float rotationX;

    /// <summary>
    /// enum показывающий в каких плоскостях мы управляем камерой
    /// </summary>
    public RotationAxes axes = RotationAxes.MouseXAndY;

    /// <summary>
    /// значение, отвечающее за поворот камеры с помощью эл. управления
    /// </summary>
    int fingerId = -1;

    /// <summary>
    /// значение, отвечающее за чувствительность эл. управления
    /// </summary>
    float sensitivityTouch = 0.2f;

    /// <summary>
    /// реализация get и set . Get и set использует данный класс, но устанавливает или получает все это в классе CameraOption
    /// мы умножаем значение на 7.2 , т.к управление у зажатии на палец нормирует движение через 50 кадров
    /// что увеличивает дистанции в 7.2 раза
    /// </summary>
    public float Sensitivity
    {
        get
        {
            return sensitivityTouch;
        }
        set
        {
            // The getter returns the scaled value, so reading and writing back multiplies by 7.2
            // again; e.g. 0.225 is stored as 1.62.
            sensitivityTouch = value * 7.2f;
        }
    }
    /// <summary>
    /// перечисление , показывающее какую ось будем вращать камерой
    /// </summary>
    public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }

  
    void Awake()
    {
        // Touches are read from this input source each frame; a value set in the inspector is
        // replaced.
        touches = new dfMobileTouchInputSource();
        // All instances share the one ControlY found, so its clamped vertical angle is common to
        // them.
        conY = FindObjectOfType(typeof(ControlY)) as ControlY;

    }
    void Start()
    {
        gManager = FindObjectOfType(typeof(GameManager)) as GameManager;
        // Needs a GameManager in the scene with Player and MainCamera set, or Start throws.
        player = gManager.Player.transform;
        camera = gManager.MainCamera.transform;

    }

    /// <summary>
    /// при нажатию на элем.управлении
    /// </summary>
    /// <param name="control"></param>
    /// <param name="args"></param>
    public void OnMouseDown(dfControl control, dfTouchEventArgs args)
    {
        move = true;
        // Only the finger that pressed this control turns the view, so other touches on the screen
        // are ignored.
        fingerId = args.Touch.fingerId;
    }


    /// <summary>
    /// когда отпустили палец
    /// </summary>
    public void OnMouseUp()
    {
        move = false;
        // -1 matches no finger, so Update turns nothing after release.
        fingerId = -1;
    }

    /// <summary>
    /// в апдейте разбираем движения и происходит вращение камеры и игрока
    /// </summary>
    void Update()
    {
        if (move)
        {
            for (int i = 0; i < touches.TouchCount; i++)
            {
                dfTouchInfo touch = touches.GetTouch(i);
                if (touch.fingerId == fingerId)
                {

                    if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                    {
                        // A diagonal drag turns both the player (yaw) and the camera (pitch).
                        if (touch.deltaPosition.y != 0 && touch.deltaPosition.x != 0)
                        {

                            // Yaw is added to the player's current angle, so it builds up without
                            // limit.
                            rotationX = player.localEulerAngles.y + touch.deltaPosition.x * sensitivityTouch;

                            // ControlY adds the delta to its stored angle and clamps it, so pitch
                            // stays within its range.
                            conY.RotationY = touch.deltaPosition.y * sensitivityTouch;

                            player.localEulerAngles = new Vector3(0, rotationX, 0);
                            // Pitch is negated so dragging up tilts the camera up; only the camera
                            // pitches, the player only yaws.
                            camera.localEulerAngles = new Vector3(-conY.RotationY, 0, 0);
                        }
                        else if (touch.deltaPosition.x != 0)
                        {
                            rotationX = player.localEulerAngles.y + touch.deltaPosition.x * sensitivityTouch;

                            player.localEulerAngles = new Vector3(0, rotationX, 0);
                        }
                        else
                        {
                            conY.RotationY = touch.deltaPosition.y * sensitivityTouch;

                            camera.localEulerAngles = new Vector3(-conY.RotationY, 0, 0);
                        }
                    }
                }



            }
        }
    }

}
