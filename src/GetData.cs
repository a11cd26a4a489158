/*
 * Empty MonoBehaviour; attaching it to an object adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetData : MonoBehaviour
{



}
