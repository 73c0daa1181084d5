/*
 * Keeps the limited-time skill and shop times in the Time table.
 */
using UnityEngine;

public class TimeController : MonoBehaviour
{
	public bool IsEffect(string skillCode) { return false; }
	public bool IsSkillInterval(string skillCode) { return false; }
	public long GetSkillTime(string skillCode) { return 0; }
	public void UpdateSkillTime(string skillCode) { }
	public void SkillTimeReset() { }
	public long GetShopTime(string shopId) { return 0; }
	public void UpdateShopTime(string shopId) { }
	public bool IsShopInterval(string shopId) { return false; }
}
