using UnityEngine;

/// <summary>The help panel of the restore dialogue; nothing drives it.</summary>
public class HelpShower : MonoBehaviour
{
}
