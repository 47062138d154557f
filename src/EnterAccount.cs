/*
 * Checks a login against a MySQL users table. OnEnable builds the connection and the two result
 * lists, and GetLogin looks up the stored password hash and name by email, verifies the typed
 * password with BCrypt, and then shows either the account page with a greeting or the error
 * object. GetLogin relies on OnEnable having run first, since it uses the connection and lists
 * created there. The remaining two methods only open web pages for password reset and
 * registration.
 */
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;
using Random = UnityEngine.Random;
public class EnterAccount : MonoBehaviour
{
    MySqlConnection connection;
    string server;
    string database;
    string uid;
    string password; 
    public InputField inputLogin;
    public InputField InputPassword;
    public GameObject errorLogin;
    public GameObject AccountPage;
    public Text TextName;
    /// <summary>
    /// Index 0 holds password hashes and index 1 names, one entry per matching row, in row order.
    /// </summary>
    List<string>[] list; 

    private void OnEnable()
    {
        Debug.Log("acc");
        list = new List<string>[2];
        list[0] = new List<string>();
        list[1] = new List<string>();
        
        // The server name comes from DB_SERVER when that variable is set, otherwise the default
        // host is used.
        server = Environment.GetEnvironmentVariable("DB_SERVER") ?? "db.example";
        database = "<database>";
        uid = "<user>";
        password = "<password>";

        string connectionString;
        connectionString = "SERVER=" + server + ";" + "DATABASE=" +
        database + ";" + "UID=" + uid + ";" + "PASSWORD=" + password + ";";
        
        connection = new MySqlConnection(connectionString);
    }

    //Метод проверяюший связан ли данный вход с аккаунтом
    public void GetLogin()
    {
        errorLogin.SetActive(false);
        list[0].Clear();
        list[1].Clear();
        try
        {
            connection.Open();

            // The email goes in as a parameter rather than being concatenated into the SQL text.
            MySqlCommand cmd = new MySqlCommand("SELECT password, name FROM nq48v_users WHERE email = @email", connection);//login
            cmd.Parameters.AddWithValue("@email", inputLogin.text);
            MySqlDataReader rdr = cmd.ExecuteReader();
            
            while (rdr.Read())
            {
                // Appending an empty string turns each column value into a string.
                list[0].Add(rdr["password"] + "");
                list[1].Add(rdr["name"] + "");
            }
            rdr.Close();
            
            connection.Close();
            
            // No rows means no account uses that email.
            if (list[1].Count == 0)
            {
                //логин не подходит
                errorLogin.SetActive(true);
            }
            else
            {
                // When several rows share the email, only the first row's hash is checked.
                if (BCrypt.Net.BCrypt.Verify(InputPassword.text, list[0][0]))
                {
                    // /если come the end то открывается аккаунт/
                    AccountPage.SetActive(true);
                    TextName.text = "Салам, " + list[1][0];
                }
                else
                {
                    //пароль не подходит
                    errorLogin.SetActive(true);
                }
                
                
            }
        }
        catch (Exception e )
        {
            // Any failure, including a failed Open, is logged and shown as a login error; finally
            // closes the connection whichever way the try ended.
            Debug.Log(e.ToString());
            errorLogin.SetActive(true);
        }
        finally
        {
            connection.Close();
        }
    }

    //восстановление пароля, сайт
    public void ForgotPswrd()
    {
        Application.OpenURL("https://concerts.example/login.html?view=reset");
    }

    //Регистрация, сайт
    public void Registration()
    {
        Application.OpenURL("https://concerts.example/component/users/?view=registration");
    }
}
