/*
 * Keeps a player's name canvas turned toward the local UserCamera every frame, and for the locally
 * owned player also drives the Cinemachine free-look camera. Objects not owned locally, judged by
 * GameView.IsMine on the object name, lose their free-look rig at Start and skip input handling.
 * The local instance applies the view-angle setting as field of view and follows later changes. It
 * opens a user info panel on right-clicking a username panel and lets the camera orbit only while
 * the left button is held.
 */
using Cinemachine;
using UnityEngine;

public class CameraLookAt : MonoBehaviour
{
    [SerializeField] Transform userCanvas;
    Ray ray;
    RaycastHit raycastHit;

    [HideInInspector]
    public GameObject obj;
    private Transform userCamera;
    CinemachineFreeLook cinemachineFreeLook;

    private void Start()
    {
        if (!GameView.IsMine(this.name))
        {
            Destroy(transform.Find("CM FreeLook1").gameObject);

            userCamera = GameObject.Find("UserCamera").transform;
            return;
        }
        userCamera = GameObject.Find("UserCamera").transform;
        userCamera.GetComponentInParent<CinemachineFreeLook>().m_Lens.FieldOfView = SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.viewAngle;
        SingletonMonobehaviourPeer<GameManager>.GetInstance().cameraLookAt = this;
        SingletonMonobehaviourPeer<GameManager>.GetInstance().onSettingValueChange += OnSettingValueChange;
        cinemachineFreeLook = FindChildGameObject.FindChildRecursively(transform, "CM FreeLook1").GetComponent<CinemachineFreeLook>();
    }
    // Update is called once per frame
    void LateUpdate()
    {
        //UI가 Player를 바라보게 rotation만 적용하는 코드
        if (userCamera == null)
            return;
        // Pointing the canvas's forward axis away from the camera keeps world-space UI text
        // readable rather than mirrored.
        userCanvas.rotation = Quaternion.LookRotation(userCanvas.position - userCamera.position);

    }
    public void OnSettingValueChange(string value)
    {
        if (value == "ViewAngle")
        {
            userCamera.GetComponentInParent<CinemachineFreeLook>().m_Lens.FieldOfView = SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.viewAngle;
        }
    }

    private void Update()
    {
        // Besides skipping input for other players, this return keeps remote instances from
        // touching cinemachineFreeLook, which is assigned only on the local path in Start.
        if (!GameView.IsMine(name))
        {
            return;
        }
        if (Input.GetMouseButtonDown(1) && UIManager.Instance.canRaycast)
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out raycastHit))
            {
                obj = raycastHit.collider.gameObject;
                if (obj.CompareTag("UsernamePanel"))
                {
                    UIManager.Instance.userIDstr = obj.name;
                    UIManager.Instance.PushPanel("UserInfoPanel");
                }
            }
        }

        // Orbit speed is zero unless the left button is held; the X speed is double the tracking
        // setting, e.g. 3 gives 6, while Y stays at 1.
        if (Input.GetKey(KeyCode.Mouse0))
        {
            Cursor.visible = false;
            cinemachineFreeLook.m_YAxis.m_MaxSpeed = 1;
            cinemachineFreeLook.m_XAxis.m_MaxSpeed = SingletonMonobehaviourPeer<GameManager>.GetInstance().settingData.mouseTrackingSpeed * 2;

        }
        else
        {
            Cursor.visible = true;
            cinemachineFreeLook.m_YAxis.m_MaxSpeed = 0;
            cinemachineFreeLook.m_XAxis.m_MaxSpeed = 0;
        }
    }
}
