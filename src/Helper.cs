/*
 * Declares an empty class named Helper with no members.
 */
using UnityEngine;

public class Helper
{

}
