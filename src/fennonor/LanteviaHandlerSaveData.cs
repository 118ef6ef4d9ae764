/*
 * Same persistent-singleton form posting as LanteviaHandler, kept as a separate instance whose
 * finished responses go to FennoNor.Instance.ResponseHandlerSaveData. The fields sent and the
 * rules for optional ones match the other handler.
 */
using UnityEngine;
using System.Collections;

namespace fennonor
{
    public class LanteviaHandlerSaveData : MonoBehaviour
    {

        public static LanteviaHandlerSaveData Instance { get; private set; }

        object obj;
        string strData;
        [SerializeField] string url = "http://203.0.113.10/services/ksg/api/input.jsp";

        void Awake()
        {
            // A duplicate destroys its own GameObject, so only the first instance stays registered
            // across scene loads.
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
            }
            else
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
        }

        public void SendDataToLanteviaServer(LanteviaParams param)
        {
            StartCoroutine( SetParams( param ) );
        }

        IEnumerator SetParams(LanteviaParams data)
        {
            WWWForm form = new WWWForm();
            form.AddField("sId", data.sID);
            form.AddField("password", data.password);
            form.AddField("transType", data.transType);
            form.AddField("number", data.strMobileNumber);
            form.AddField("device_id", data.deviceIdentifier);
            // code, resend and data are added only when non-empty; the save payload travels in the
            // "data" field.
            if (!string.IsNullOrEmpty(data.code))
            {
                form.AddField("code", data.code);
            }
            if (!string.IsNullOrEmpty(data.resend))
            {
                form.AddField("resend", data.resend);
            }
            if (!string.IsNullOrEmpty(data.saveData))
            {
                form.AddField("data", data.saveData);
            }
            WWW callUrl = new WWW(url, form);
            print(callUrl.url);
            // Execution resumes here once the request has finished; only then is the response
            // passed on.
            yield return callUrl;
            if (callUrl.isDone)
            {
                FennoNor.Instance.ResponseHandlerSaveData(callUrl);
            }
            StopCoroutine("SetJSPParams");
        }     
    }
}
