using UnityEngine;
using System.Collections;
using Gravity.DataBinding;

/// <summary>
/// this is a test script for AsendEffect.
/// </summary>
public class AsendEffectTest : BindableMonoBehaviour
{
    private int number;

    private string asendText;
    public string AsendText
    {
        get { return asendText; }
        set { this.SetProperty(ref asendText, value, "AsendText"); }
    }
    public int Number
    {
        get
        {
            return number;
        }
        set
        {
            // The count-up starts only when the value really changes through the setter; Add
            // goes through the setter.
            if (this.SetProperty(ref number, value, "Number"))
            {
                StartCoroutine(DoShowTextAsend());
            }
        }
    }


    public ICommand LetItWork
    {
        get;
        set;
    }
	// Use this for initialization
	void Start ()
    {
        LetItWork = new RelayCommand(Add, null);
        // Set through the field, so no change is sent to bindings; it must parse as an int for
        // DoShowTextAsend.
        asendText = "0";
        BindingManager.Instance.AddSource(this, "AsendEffectTest");
    }
    private void Add()
    {
        Number += 10;
    }
    private void Destroy()
    {
        BindingManager.Instance.RemoveSource(this);
    }

    /// <summary>
    /// 升序显示文字.
    /// </summary>
    /// <returns></returns>
    public IEnumerator DoShowTextAsend()
    {

        // Counts from the shown text by one every 0.1 s; it stops at number + 1 because the
        // increment follows the check. From 0 toward 20 it takes about 2.1 s.
        int currentNum = int.Parse(asendText);
        while (currentNum <= number)
        {
            yield return new WaitForSeconds(0.1f);
            AsendText = "" + ++currentNum ;
        }
    }
}
