using CatCafe.UI.Effects;
using UnityEngine.UI;
using UnityEngine;
using Xunit;
namespace CatCafe.Tests
{
    public class TmpPc2Tests : GameTest
    {
        [Fact]
        public void Probe()
        {
            var pf = Scenes.Prefab<FloatyTextBehaviour>("X"); System.Console.WriteLine("NEWPREFAB " + pf.transform.GetType() + " attrs " + typeof(FloatyTextBehaviour).GetCustomAttributes(typeof(RequireComponent), true).Length);
            var f = Resolve<FloatyTextBehaviour.Factory>();
            FloatyTextBehaviour b = ((Zenject.Factory<FloatyTextBehaviour>)f).Create();
            var fi = typeof(FloatyTextBehaviour).GetField("transform", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance);
            System.Console.WriteLine("PREFAB " + Installer.FloatyTextPrefab.transform.GetType() + " copy " + b.transform.GetType() + " " + b.GetComponent<RectTransform>());
            System.Console.WriteLine("PROBE active=" + b.gameObject.activeInHierarchy + " field=" + fi.GetValue(b) + " rect=" + b.GetComponent<RectTransform>() + " text=" + b.GetComponentInChildren<Text>());
        }
    }
}
