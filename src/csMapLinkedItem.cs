using UnityEngine;
/// <summary>
/// One exit's destination: the target map name and the position to arrive at there.
/// </summary>
public class csMapLinkedItem {

#region Member Class
/**< 연결될 맵이름 */
    public string mLinkedMapName;
/**< 연결될 맵의 좌표 */
    public Vector2 mLinkedPosition =  Vector2.zero;
#endregion
    public csMapLinkedItem()
    {}
}
