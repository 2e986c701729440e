/*
 * World client object for environment pieces, adding nothing to WorldClientObject.
 */
using UnityEngine;

public class EnviromentClientObject : WorldClientObject
{
}
