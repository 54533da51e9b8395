/*
 * Event system handler interface with one parameterless HasChanged notification.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface IHasChanged : IEventSystemHandler
{
    void HasChanged();
}
