using UnityEngine;

[CreateAssetMenu(fileName = "RunAway", menuName = "Behaviours/Movement/Run Away")]
public partial class RunAway : ScriptableObject, IBasicBehaviour
{
}
