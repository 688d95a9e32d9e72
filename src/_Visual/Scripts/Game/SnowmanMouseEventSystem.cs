/*
 * Concrete SnowmanController mouse-event component, attachable through AddComponent unlike its
 * generic base.
 */
using EduUtils.Events;

[System.Serializable]
public class SnowmanMouseEventSystem : GenericMouseEvent<SnowmanController>
{

}
