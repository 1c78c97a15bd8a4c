/*
 * Checks the event bus used through EventManager.GetInstance and through the BaseVo1 wrapper. It
 * covers duplicate registration, removing single listeners, RemoveAllEvent, and a BaseVo1's
 * Dispose removing only the listeners it added. Each test runs its body inside Sandbox.Run.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    // The event rules every job rests on: the ad SDK's answers, the hub's "LoadScene" and the screens' events.
    public class EventTests
    {
        [Fact]
        public void A_listener_added_twice_fires_once() => Sandbox.Run(() =>
        {
            var calls = new List<object>();
            // The same delegate instance is added twice, and the assertion expects the second add
            // to be ignored, so calls holds a single "x".
            Event_CallBack listener = data => calls.Add(data);
            EventManager.GetInstance.AddEventListener("award_video_ready_success", listener);
            EventManager.GetInstance.AddEventListener("award_video_ready_success", listener);
            EventManager.GetInstance.DispatchEvent("award_video_ready_success", "x");
            Assert.Equal(new object[] { "x" }, calls);
        });

        [Fact]
        public void Removing_the_last_listener_drops_the_event_and_RemoveAllEvent_clears_all() => Sandbox.Run(() =>
        {
            int a = 0, b = 0;
            Event_CallBack la = _ => a++, lb = _ => b++;
            EventManager.GetInstance.AddEventListener("e1", la);
            EventManager.GetInstance.AddEventListener("e1", lb);
            // With la removed, e1 still has lb, so the first dispatch makes b 1. Removing lb as
            // well leaves nothing on e1, so the second dispatch changes nothing.
            EventManager.GetInstance.RemoveEventListener("e1", la);
            EventManager.GetInstance.DispatchEvent("e1");
            EventManager.GetInstance.RemoveEventListener("e1", lb);
            EventManager.GetInstance.DispatchEvent("e1");
            Assert.Equal((0, 1), (a, b));

            EventManager.GetInstance.AddEventListener("e1", la);
            EventManager.GetInstance.AddEventListener("e2", lb);
            // RemoveAllEvent clears both e1 and e2, so neither dispatch moves the counts off (0,
            // 1).
            EventManager.GetInstance.RemoveAllEvent();
            EventManager.GetInstance.DispatchEvent("e1");
            EventManager.GetInstance.DispatchEvent("e2");
            Assert.Equal((0, 1), (a, b));
        });

        [Fact]
        public void BaseVo1_registers_every_listener_of_an_event_and_its_dispose_removes_them() => Sandbox.Run(() =>
        {
            int a = 0, b = 0, other = 0;
            var vo = new BaseVo1();
            // The listeners are added alternately through the BaseVo1 and directly through
            // EventManager, so Dispose must pick its own out of either side of the direct one.
            vo.AddEventListener("ShowExit2", _ => a++);
            EventManager.GetInstance.AddEventListener("ShowExit2", _ => other++);
            vo.AddEventListener("ShowExit2", _ => b++);
            vo.DispatchEvent("ShowExit2");
            Assert.Equal((1, 1), (a, b));
            // Another's listener between them stays.
            vo.Dispose();
            // Only the direct listener still answers: other goes from 1 to 2 while a and b stay at
            // 1.
            EventManager.GetInstance.DispatchEvent("ShowExit2");
            Assert.Equal((1, 1, 2), (a, b, other));
        });
    }
}
