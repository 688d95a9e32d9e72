/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Input;
using EduUtils.GameUtil;
using Scripts.Interface;
using UnityEngine.UI;
using TMPro;
using EduUtils.Common;

public class C_LetterGame : MonoBehaviour
{
}
