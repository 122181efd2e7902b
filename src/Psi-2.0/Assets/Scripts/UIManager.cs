/*
 * Binds two UI sliders to the player's ProjectilePath settings, saves them in PlayerPrefs and
 * shows or hides panels by scaling them. Start restores the saved slider values. Each frame,
 * Update copies the slider values to the text labels, the path component and PlayerPrefs. Cancel
 * toggles the options panel, setting the player's TimewarpMode to -1 while it is open and
 * restoring the earlier mode when it closes or when ResumeGame is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    Slider DistSlider, ResolutionSlider;
    GameObject player;
    /// <summary>
    /// Set only when the options panel opens, so ResumeGame restores whatever mode was active at
    /// that moment.
    /// </summary>
    int previousTimewarpMode;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player");
        DistSlider = GameObject.Find("DistanceSlider").GetComponent<Slider>();
        ResolutionSlider = GameObject.Find("ResolutionSlider").GetComponent<Slider>();
        // When no value has been saved yet, the slider's own scene value is used as the default.
        DistSlider.value = PlayerPrefs.GetFloat("PathDistance", DistSlider.value);
        ResolutionSlider.value = PlayerPrefs.GetFloat("PathResolution", ResolutionSlider.value);
    }

    // Update is called once per frame
    void Update()
    {
        float distanceSliderValue = DistSlider.value;
        float resolutionSliderValue = ResolutionSlider.value;

        GameObject.Find("ResolutionValue").GetComponent<Text>().text = ResolutionSlider.value.ToString();
        GameObject.Find("DistanceValue").GetComponent<Text>().text = DistSlider.value.ToString();

        player.GetComponent<ProjectilePath>().circleAmount = distanceSliderValue;
        player.GetComponent<ProjectilePath>().pathResolution = resolutionSliderValue;

        // Saves on every frame, so the stored values always match the sliders.
        PlayerPrefs.SetFloat("PathDistance", distanceSliderValue);
        PlayerPrefs.SetFloat("PathResolution", resolutionSliderValue);

        //Handle entering and exiting Options panel
        if (Input.GetButtonUp("Cancel"))
        {
            // A zero scale counts as hidden. Panels are scaled rather than deactivated, so
            // GameObject.Find, which only finds active objects, can still locate them.
            if (GameObject.Find("OptionsPanel").transform.localScale == new Vector3(0.0f, 0.0f, 0.0f))
            {
                previousTimewarpMode = player.GetComponent<PlayerMovement>().TimewarpMode;
                player.GetComponent<PlayerMovement>().TimewarpMode = -1;
                ShowPanel("OptionsPanel");
            }
            else
            {
                player.GetComponent<PlayerMovement>().TimewarpMode = previousTimewarpMode;
                HidePanel("OptionsPanel");
            }
        }

        if (Input.GetButtonDown("Fire1"))
        {
            // Scales the panel to zero on every Fire1 press, even when it is already hidden.
            HidePanel("PlanetInfoPanel");
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void ResumeGame()
    {
        // Only restores the time warp mode and leaves OptionsPanel's scale unchanged.
        player.GetComponent<PlayerMovement>().TimewarpMode = previousTimewarpMode;
    }

    public void ShowPanel(string panelName)
    {
        GameObject.Find(panelName).transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    public void HidePanel(string panelName)
    {
        GameObject.Find(panelName).transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
    }

}
