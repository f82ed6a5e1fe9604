/*
 * Sends a room-move request for the typed channel name over the chat socket each time the input is
 * submitted, then clears and deselects the input.
 */
using UnityEngine;

public class SelectChannel : MonoBehaviour 
{

    public UIInput _input;

    void Start()
    {        
        _input.isSelected = false;
        _input.label.maxLineCount = 1;
    }

    //채널 입력후 엔터 누를때 마다
    public void OnSubmit()
    {
        // Acts only while Unity has a current GUI event; without one the submit does nothing and
        // the typed text stays.
        if(Event.current != null)
        {
            string roomName = _input.value;
            // roomMove
            JSONObject jsonObject = new JSONObject();
            JSONObject _dataObject = new JSONObject();

            jsonObject.AddField("messageType", "roomMove");
            _dataObject.AddField("roomName", roomName);
            jsonObject.AddField("datas", _dataObject);

            ChatController.Instance.Emit("message", jsonObject);

            _input.value = string.Empty;
            _input.isSelected = false;
        }
    }
}
