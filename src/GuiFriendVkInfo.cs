/*
 * Component with no behaviour that stores a name string and a long numeric id.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiFriendVkInfo : MonoBehaviour
{
	public string Name = "Имя Фамилия";
	public long Id = 2281488;
}
