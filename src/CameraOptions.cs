using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// класс управлениия чувствительностью
/// </summary>
public class CameraOptions : MonoBehaviour
{
    private dfSlider _progressBar;
    private float sensitivity;

    public float Sensitivity
    {
        get
        {
            // Inverse of the setter: the stored value 0.05 + v/4 maps back to slider value v, e.g.
            // 0.225 gives 0.7.
            return (sensitivity - 0.05f) * 4;
        }
        set
        {
            // Slider 0 to 1 maps to 0.05 to 0.3, so the base sensitivity is never below the sniper
            // value 0.05.
            sensitivity = 0.05f + value / 4;
            // The mapped value is saved, not the slider value.
            PlayerPrefs.SetFloat("Sensitivity", sensitivity);
            foreach (var item in controles)
            {
                item.Sensitivity = sensitivity;
            }
        }
    }

    /// <summary>
    /// массив скриптов CameraControl, в котором мы для всех вызываем свойство с ползунка изменения чувствительности
    /// </summary>
    public CameraControl[] controles;

    void Awake()
    {
        // The saved value is already mapped, so it is given to the controls directly instead of
        // through the setter.
        if (PlayerPrefs.HasKey("Sensitivity"))
        {
            sensitivity = PlayerPrefs.GetFloat("Sensitivity");
            foreach (var item in controles)
            {
                item.Sensitivity = sensitivity;
            }
        }
        else
            Sensitivity = 0.7f;
    }
    public void TestTest()
    {
        Sensitivity = _progressBar.Value;
    }
    /// <summary>
    /// устанавливаем значение для чувствительности
    /// </summary>
    public void Start()
    {
        _progressBar = GetComponent<dfSlider>();
        // Needs the dfSlider on this object; the slider shows the value mapped back from storage.
        _progressBar.Value = this.Sensitivity;
    }

    public void OnMouseMove(dfControl control, dfMouseEventArgs dragEvent)
    {
        Sensitivity = _progressBar.Value;
    }

    /// <summary>
    /// сбрасываем на стандартную чувствительность
    /// </summary>
    public void SensitivityReset()
    {
        // The slider is moved first so the setter and the shown value agree.
        _progressBar.Value = 0.7f;
        Sensitivity = _progressBar.Value;
    }

    /// <summary>
    /// устанавливаем чувительность при снайперском режиме
    /// </summary>
    public void ShowSniperSensitivity()
    {
        foreach (var item in controles)
        {
            // Overrides the controls only; the saved sensitivity is kept so
            // SniperSensitivity(false) restores it.
            item.Sensitivity = 0.05f;
        }
    }
    /// <summary>
    /// если снайперский режим  - это true , мы устанавливаем чувствительность снайперского режиме, иначе обычный режим
    /// </summary>
    /// <param name="show"></param>
    public void SniperSensitivity(bool show)
    {

        foreach (var item in controles)
        {
            if (show)
                item.Sensitivity = 0.05f;
            else
                item.Sensitivity = sensitivity;
        }
    }
}
