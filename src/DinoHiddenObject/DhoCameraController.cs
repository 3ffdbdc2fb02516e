namespace Zensator.DinoHiddenObject
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;


    public class DhoCameraController : DhoBaseObject
    {
        public enum eTouchRange
        {
            All, Left, Right, Max
        };

        [System.Serializable]
        public class NSetting {
            public float TargetZOffset;
            public float MinZoomLimit = 0.5f;
            public float MaxZoomLimit = 5f;

            public float Distance = 4f;
            public float ZoomSpeed = 0.2f;

            public float RotateXSpeed = 0.3f;
            public float RotateYSpeed = 0.15f;
            public float TargetXOffset = 0.3f;
            public float TargetYOffset = 0.3f;
            public float MoveXSpeed = 2f;
            public float MoveYSpeed = 2f;

            public float MinXRotate = -90f;
            public float MaxXRotate = 90f;
        }

        public Transform                SmoothTarget;
        public Camera                   SecnodCamera;
        public NSetting                 Setting;

        private bool                    _mouseCapture = true;
        private Vector3                 _initTargetPosition;
        private Vector3                 _initPosition;
        private Quaternion              _initTargetRotation;
        private Quaternion              _initRotation;
        private float                   _initDistance;
        private float                   _xRotate;
        private float                   _yRotate;


        //MOBILE
        private bool                    isMobile;
        private Slider                  _slider;


        protected Camera            _unityCamera;

        [HideInInspector]
        public eTouchRange          TouchRange; // 카메라 조작 가능 영역

        public bool                 _updateClick = true;
        public bool                 _updateCameraMovement = true;

        public virtual Camera UnityCamera
        {
            get
            {
                if (null == _unityCamera)
                {
                    _unityCamera = GetComponent<Camera>();
                }

                return _unityCamera;
            }
        }



        public  void Awake()
        {
            CheckIfMobile();

            _unityCamera = GetComponent<Camera>();

            if (null == SmoothTarget)
            {
                GameObject go = new GameObject("CameraTarget");
                go.transform.parent = this.transform.parent;
                SmoothTarget = go.transform;
                Vector3 pos = this.transform.parent.position;
                SmoothTarget.position = new Vector3(pos.x + Setting.TargetXOffset, Setting.TargetYOffset, Setting.TargetZOffset);
            }

            _xRotate = this.transform.eulerAngles.x;
            _yRotate = this.transform.eulerAngles.y;

            _initTargetPosition = SmoothTarget.position;
            _initTargetRotation = SmoothTarget.rotation;
            _initPosition = transform.position;
            _initRotation = transform.rotation;

            // 카메라 상태를 초기화..
            ResetCamera();

            if (isMobile)
            {
                _slider = DhoWindow_MainGame.Instance.ZoomSlider.Slider.GetComponent<Slider>();
                _slider.gameObject.SetActive(true);
                _slider.minValue = Setting.MinZoomLimit;
                _slider.maxValue = Setting.MaxZoomLimit;
                _slider.value = Setting.Distance;
                _slider.onValueChanged.AddListener((float value) => { SliderMoveDelegate(); });
            }
        }


        /// <summary>
        /// Resets the camera to a predefined state.
        /// </summary>
        public void ResetCamera(float distance = -1)
        {
            SmoothTarget.position = _initTargetPosition;
            SmoothTarget.rotation = _initTargetRotation;
            transform.rotation = _initRotation;

            transform.position = (transform.rotation * new Vector3(0.0f, 0.0f, -Setting.Distance)) + _initTargetPosition;
            _xRotate = transform.eulerAngles.x;
            _yRotate = transform.eulerAngles.y;
        }


        public void Update()
        {
            // 카메라 조작
            if (JInputSystem.IsPointerOverUI == false && Input.GetMouseButtonUp(0))
            {
                _updateClick = true;

                // 카메라 조작 상태도 true 로 한다.
                _updateCameraMovement = true;
            }

            if (_updateClick == false) return;

            if (JInputSystem.IsPointerOverUI == true && Input.GetMouseButtonDown(0))
            {
                _updateClick = false;
                _updateCameraMovement = false;
            }

            if (_updateCameraMovement == true)
            {
                updateInput();        
                updateCameraMovement();
                
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    ResetCamera();
                }
            }
            
        }


        private void CheckIfMobile()
        {
#if UNITY_IPHONE
            isMobile = true;
#else
            isMobile = false;
#endif
        }

        private void updateInput()
        {
            // for mouse control
            if (Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(0))
            {
                _mouseCapture = true;
            }

            if (Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(0))
            {
                _mouseCapture = false;
            }
        }

        private void updateCameraMovement()
        {
            //Check if cursor over UI or not
            if (JUtil.IsPointerOverUI())
                return;

            Vector3 mouseMovement           = JInputSystem.MouseMovement;
            Vector3 mousePosition           = JInputSystem.MousePosition;

            // 조작불가 영역이면 리턴
            if ((TouchRange == eTouchRange.Left && mousePosition.x > Screen.width / 2.0f) || (TouchRange == eTouchRange.Right && mousePosition.x < Screen.width / 2.0f))
                return;

            if (!isMobile)
            {
                //PC CONTROLL( Using MOUSE )

                //ROTATE TARGET
                if (Input.GetMouseButton(0) && !JUtil.IsPointerOverUI())
                {
                    _xRotate -= mouseMovement.y * Setting.RotateXSpeed;
                    _yRotate += mouseMovement.x * Setting.RotateYSpeed;

                    _xRotate = Mathf.Clamp(_xRotate, Setting.MinXRotate, Setting.MaxXRotate);               // 카메라 X축 회전 [최소, 최대] 지정
                }

                if (Input.GetMouseButton(1) && !JUtil.IsPointerOverUI())
                {
                    //MOVE ON X-Y
                    Vector3 diffLateral = mouseMovement.x * UnityCamera.transform.right * Setting.MoveXSpeed * Time.deltaTime;
                    diffLateral += mouseMovement.y * UnityCamera.transform.up * Setting.MoveYSpeed * Time.deltaTime;
                    SmoothTarget.position -= diffLateral;
                }

                //ZOOM ON Z AXIS
                float scrollDelta = JInputSystem.MouseScroll;
                Setting.Distance -= scrollDelta * Setting.ZoomSpeed;
                Setting.Distance = Mathf.Clamp(Setting.Distance, Setting.MinZoomLimit, Setting.MaxZoomLimit);

            }
            else
            {

                //MOBILE CONTROLLER

                //Rotate
                if (Input.touchCount == 1)
                {
                    _xRotate -= mouseMovement.y * Setting.RotateXSpeed;
                    _yRotate += mouseMovement.x * Setting.RotateYSpeed;
                    _xRotate = Mathf.Clamp(_xRotate, Setting.MinXRotate, Setting.MaxXRotate);
                }

                //Move
                if (Input.touchCount == 2)
                {
                    //MOVE ON X-Y
                    Vector3 diffLateral = mouseMovement.x * UnityCamera.transform.right * Setting.MoveXSpeed * Time.deltaTime;
                    diffLateral += mouseMovement.y * UnityCamera.transform.up * Setting.MoveYSpeed * Time.deltaTime;
                    SmoothTarget.position -= diffLateral;
                }
            }

            Vector3 targetPosition              = SmoothTarget.position;
            Quaternion quaternion               = Quaternion.Euler(_xRotate, _yRotate, 0.0f);
            Vector3 position                    = (quaternion * new Vector3(0.0f, 0.0f, -Setting.Distance)) + targetPosition;

            transform.position                  = position;
            transform.rotation                  = quaternion;

            if (SecnodCamera)
            {
                SecnodCamera.transform.rotation = transform.rotation;
            }
        }

        //Slider Event Handler
        public void SliderMoveDelegate()
        {
            Setting.Distance = _slider.value;

            Vector3 targetPosition              = SmoothTarget.position;
            Quaternion quaternion               = Quaternion.Euler(_xRotate, _yRotate, 0.0f);
            Vector3 position                    = (quaternion * new Vector3(0.0f, 0.0f, -Setting.Distance)) + targetPosition;

            transform.position                  = position;
            transform.rotation                  = quaternion;
        }
    }
}
