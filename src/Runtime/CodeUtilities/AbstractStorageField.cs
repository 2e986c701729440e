/*
 * Declares an empty attribute class with no members or usage restrictions.
 */
using UnityEngine;
using System;

public class AbstractStorageField : Attribute
{
}
