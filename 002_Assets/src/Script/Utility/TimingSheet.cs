/*
 * Sends a named message to target at each time in sheet, counted from the first Update. Zero
 * entries after the first are filled by linear interpolation in Start. After the last entry fires,
 * the component disables itself and can destroy its object.
 */
using UnityEngine;

public class TimingSheet : MonoBehaviour
{
    public GameObject target;
    public string functionName;
    public float[] sheet;
    public float destroyAfterThisTimed;

    private float _timer;
    private int _index;

    private void Start()
    {
        for (int i = 0; i < sheet.Length - 2; i++)
        {
            // Fills zero runs between known times, e.g. {0, 0, 0, 0.9}: backIndex 3, sheet[1]
            // becomes 0.3, sheet[2] becomes 0.6.
            if (sheet[i + 1] == 0)
            {
                int backIndex = 0;
                for (int j = 1; j < sheet.Length - i; j++)
                {
                    if (sheet[i + j] > 0)
                    {
                        backIndex = i + j;
                        break;
                    }
                }

                for (int j = 1; j < backIndex - i; j++)
                {
                    sheet[i + j] = sheet[i] + (sheet[backIndex] - sheet[i])/(backIndex - i)*j;
                }
            }
        }
    }
    private void Update()
    {
        // At most one entry fires per frame, so several due times fire on successive frames.
        if (sheet[_index] <= _timer)
        {
            ++_index;
            Send();
        }
        if (_index >= sheet.Length)
        {
            enabled = false;
            if (destroyAfterThisTimed > 0)
            {
                Destroy(gameObject, destroyAfterThisTimed);
            }
        }
        // The timer advances after the check, so an entry at time 0 fires on the first Update.
        _timer += Time.deltaTime;
    }

    private void Send()
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }
        if (target == null)
        {
            target = gameObject;
        }
        // The sheet's own gameObject is the argument; DontRequireReceiver avoids an error when no
        // method matches.
        target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
