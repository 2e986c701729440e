using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.InputSystem.Controls;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

public class PS4Main : SingletonMonoBehaviour<PS4Main>
{

}
