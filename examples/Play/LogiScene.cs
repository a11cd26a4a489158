/*
 * Builds the "Logi" scene tree; Engine.LoadScene runs this while waking is held off, so every
 * Awake comes after the whole tree and its references exist. The input fields go to ScreenData,
 * and the panels, toggle, error texts and button bindings go to LoginScreenLogic, both on the root
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using static Play.Ui;

namespace Play
{
    /// <summary>The login scene "Logi": the login and register panels, a loading text and the connection check.</summary>
    internal static class LogiScene
    {
        public static void Build()
        {
            var logi = Obj("Logi");
            var logic = logi.AddComponent<LoginScreenLogic>();
            var screenData = logi.AddComponent<ScreenData>();

            // Login panel.
            var login = Obj("Login", logi);
            screenData.login_username_inpt = Field(login, "Username_l");
            screenData.login_password_inpt = Field(login, "Password_l");
            logic.remember = Obj("Remember", login).AddComponent<Toggle>();
            logic.remember.isOn = true;
            logic.loginErrorText = Txt(login, "ErrorText");
            // The method group binds to this logic instance, so "click Logi/Login/LoginButton" in
            // Program runs callLogin.
            Btn(login, "LoginButton", logic.callLogin, "Log in");
            Btn(login, "CreateAccount", logic.CreateAccount_Button, "Create account");

            // Register panel: active at load, so LoginScreenLogic.Start finds its inputs before hiding it.
            var register = Obj("Register", logi);
            screenData.registration_email_inpt = Field(register, "E-Mail_r");
            screenData.registration_username_inpt = Field(register, "Username_r");
            screenData.registration_password_inpt = Field(register, "Password_r");
            logic.regiErrorText = Txt(register, "ErrorText");
            Btn(register, "RegisterButton", logic.Registration, "Register");
            Btn(register, "Back", logic.BackToLogi, "Back");

            logic.login = login;
            logic.register = register;

            // The loading text starts empty, and its object is a direct child of Logi, beside the
            // two panels.
            var loading = Txt(logi, "Loading").gameObject.AddComponent<LoggingInAnimation>();
            loading.targetText = "Loading";
            loading.animSpeed = 0.5f;

            // Shown while the server cannot be reached.
            var connection = Obj("ConnectionCanvas");
            Txt(connection, "Text", "No connection to the server.");
            // ConnectionCanvas is a second root, not under Logi; Program.Show skips it while this
            // Canvas is disabled, so its text prints only when the canvas is on.
            logi.AddComponent<CheckInternetAccess>().connectionCanvas = connection.AddComponent<Canvas>();
        }
    }
}
