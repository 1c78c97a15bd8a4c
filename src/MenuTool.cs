/*
 * Declares an empty class with no members.
 */
using Caltevia.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuTool
{
}
