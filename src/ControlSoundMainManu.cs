using UnityEngine;

/// <summary>
/// класс контролирующий слайдеры громкости звука
/// </summary>
public class ControlSoundMainManu : MonoBehaviour
{
    public CameraAudioMainMenu cameraAudio;
    dfSlider _progressBar;

    /// <summary>
    /// фоновая музыка или нет
    /// </summary>
    public bool background;

    /// <summary>
    /// устанавливаем значения для звуков
    /// </summary>
    public void Start()
    {
        _progressBar = GetComponent<dfSlider>();
        // The flag picks which volume this slider shows and edits, so the same script serves both
        // sliders.
        if (background)
            _progressBar.Value = cameraAudio.MusicInBackground;
        else
            _progressBar.Value = cameraAudio.SoundEffects;
    }


    /// <summary>
    /// Click and drag both write the slider value, so a tap without dragging still applies.
    /// </summary>
    public void OnClick()
    {
        if (background)
            cameraAudio.MusicInBackground = _progressBar.Value;
        else
            cameraAudio.SoundEffects = _progressBar.Value;
    }


    /// <summary>
    /// при изменении слайдера мы занчения устанавливаем в CameraAudioMainMenu
    /// </summary>
    /// <param name="control"></param>
    /// <param name="dragEvent"></param>
    public void OnMouseMove(dfControl control, dfMouseEventArgs dragEvent)
    {
        // Each drag event writes through the property, which applies and saves the volume at once.
        if (background)
            cameraAudio.MusicInBackground = _progressBar.Value;
        else
            cameraAudio.SoundEffects = _progressBar.Value;
    }
}
