/*
 * Singleton MonoBehaviour with no members of its own beyond what its base provides.
 */
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PS4Main : SingletonMonoBehaviour<PS4Main>
{

}
