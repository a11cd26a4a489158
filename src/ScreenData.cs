/*
 * Keeps the login and registration username fields to ASCII letters and digits, and can rebind all
 * five input fields by their scene object names.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Text.RegularExpressions;


public class ScreenData : MonoBehaviour {

    public InputField login_username_inpt;
    public InputField login_password_inpt;
    public InputField registration_email_inpt;
    public InputField registration_username_inpt;
    public InputField registration_password_inpt;

    void Update()
    {
        // Any text with a character outside a-z, A-Z or 0-9 clears the whole field, e.g. "ab!"
        // becomes empty; an empty field also fails the pattern and is set empty again.
        if (!Regex.IsMatch(login_username_inpt.text, "^[a-zA-Z0-9]+$"))
        {
            login_username_inpt.text = string.Empty;
        }
        if (!Regex.IsMatch(registration_username_inpt.text, "^[a-zA-Z0-9]+$"))
        {
            registration_username_inpt.text = string.Empty;
        }
    }

    /// <summary>
    /// Overwrites the inspector references with objects found by name, so those objects must exist
    /// in the scene when this is called.
    /// </summary>
    public void GetData()
    {
        registration_email_inpt = GameObject.Find("E-Mail_r").GetComponent<InputField>();
        registration_username_inpt = GameObject.Find("Username_r").GetComponent<InputField>();
        registration_password_inpt = GameObject.Find("Password_r").GetComponent<InputField>();

        login_username_inpt = GameObject.Find("Username_l").GetComponent<InputField>();
        login_password_inpt = GameObject.Find("Password_l").GetComponent<InputField>();
    }
}
