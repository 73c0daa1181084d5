/*
 * Reports whether a feature stays locked, using the user row with id 1: by login count, by town
 * list, or by the mayor skill level.
 */
using UnityEngine;

public class LockController : MonoBehaviour
{
  public bool isLock(string type, string value)
  {
    UserData userData = DBController.GetInstance().userTable.SelectFromPrimaryKey(1);
    
    switch (type) {
    case "login":
    {
      return userData.login < int.Parse(value);
    }
      
    case "town":
    {
      // A town counts only as an exact list entry; an empty town string splits into one empty
      // entry.
      string[] townData = userData.town.Split(',');
      return System.Array.IndexOf(townData, value) < 0;
    }
      
    case "mayor":
    {
      PointData pointData = DBController.GetInstance().pointTable.SelectFromPrimaryKey(1);
      UserSkill userSkill = JsonUtility.FromJson<UserSkill>(pointData.skill);
      Skills[] skills = userSkill.skill;

      for (var i = 0; i < skills.Length; i++) {
        if (skills[i].code == type) {
          return skills[i].level < int.Parse(value);
        }
      }
      
      return false;
    }
      
    default:
      return false;
    }
  }
}
