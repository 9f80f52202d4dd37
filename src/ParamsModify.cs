/*
 * Places the login camera for the current screen ratio and keeps a gyro-driven pair of angles.
 * Awake records the instance, enables the gyroscope and moves the camera to the entry whose
 * ratioType matches App.Utils.RatioType. LateUpdate then adds the unbiased rotation rate into rotX
 * and rotY.
 */
using App;
using System;
using UnityEngine;

public class ParamsModify : MonoBehaviour
{
    private static ParamsModify _instance;
    /// <summary>
    /// This is null until Awake runs, and a later instance overwrites it.
    /// </summary>
    public static ParamsModify Instance
    {
        get
        {
            return _instance;
        }
    }
    [SerializeField]
    private LoginPos[] loginPosParams;
    public GravityAnimation[] gravityParams;
    public GameObject mainItem;
    public Camera camera;

    [Range(-1, 1)]
    public float GravityX;
    [Range(-1, 1)]
    public float GravityY;

    [Serializable]
    public class LoginPos
    {
        public string label;
        public int ratioType;
        public Vector3 pos;
        public float cameraSize;
    }

    //function buttons
    private GUI.WindowFunction[] funcs;
    private float posX;
    private float posY;
    [NonSerialized]
    public float rotX;
    [NonSerialized]
    public float rotY;
    private float xSpeed = 0.02f;
    private float ySpeed = 0.02f;
    private float rate = 0.1f;
    private float interval = 0.033f;
    private float elapsed;

    private void Awake()
    {
        Init();
    }

    void LateUpdate()
    {
        elapsed += Time.deltaTime;
        // At most one step runs per frame and the remainder is carried over. Frame times of 0.05 s
        // leave 0.017, then 0.034, so the remainder grows. Each step adds a tenth of the rate and
        // clamps to -π..π.
        if (elapsed > interval)
        {
            elapsed -= interval;

            rotX += Input.gyro.rotationRateUnbiased.y * rate;
            rotY -= Input.gyro.rotationRateUnbiased.x * rate;
            rotX = Mathf.Clamp(rotX, -Mathf.PI, Mathf.PI);
            rotY = Mathf.Clamp(rotY, -Mathf.PI, Mathf.PI);
        }
    }

    private void Init()
    {
        _instance = this;
        Input.gyro.enabled = true;
        Input.gyro.updateInterval = interval;
        LoginPos param = GetLoginPosParam();
        if (param != null)
        {
            camera.transform.localPosition = param.pos;
            camera.orthographicSize = param.cameraSize;
        }
    }

    /// <summary>
    /// Returns the first entry with a matching ratioType. A missing array gives null silently,
    /// while no match logs an error; either way the camera keeps its position.
    /// </summary>
    private LoginPos GetLoginPosParam()
    {
        if (loginPosParams == null)
        {
            return null;
        }
        for (int i = 0; i < loginPosParams.Length; i++)
        {
            if (loginPosParams[i].ratioType == App.Utils.RatioType)
            {
                return loginPosParams[i];
            }
        }
        Debug.LogError($"Can not find LoginPos param! RatioType:{App.Utils.RatioType}");
        return null;
    }
}
