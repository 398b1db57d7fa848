/*
 * Holds one integer field, 10 by default and settable per object in the Unity Inspector.
 */
using UnityEngine;

public class AnimalPartyBetOneValue : MonoBehaviour 
{
    public int m_BetOneValue = 10;
}
