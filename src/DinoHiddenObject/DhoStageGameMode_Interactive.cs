/*
 * Mode for objects tied to openable props. On enable it fills the interactive popup's inventory
 * with one icon per child of screen 0's "InteractiveObjects" folder, and on disable it empties the
 * inventory again. A pick counts when the target has no linked DhoStageInteractive, or when that
 * prop is Open. In the second case the prop is then told to close.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DinoHiddenObject
{
    public class DhoStageGameMode_Interactive : DhoStageGameMode
    {
        [System.Serializable]
        public class NNormalModeSetting
        {
        }
        public NNormalModeSetting NormalModeSetting;
        #region props
        public override eGameMode GameMode { get { return eGameMode.Interactive; } }
        #endregion
        #region EVENT FUNCTIONS
        public override void Awake()
        {
            base.Awake();
        }
        public override void OnEnable()
        {
            base.OnEnable();
            Transform InteractiveFolder = null;
            // 이 스크립트가 활성화 되면 t2 Scene 의 InteractiveObjects 의 배열을 가져온다.
            foreach (Transform child in StageGameLevel.StageGameScreens[0].transform)
            {
                if (child.name.CompareTo("InteractiveObjects") == 0)
                {
                    InteractiveFolder = child;
                    break;
                }
            }
            // InteractiveWindow의 인벤토리에 오브젝트 추가
            var InventoryObj = DhoWindow_MainGame.Instance.Popup_Interactives.Root.transform.GetChild(0).GetChild(0);
            
            // Every entry uses the same prefab. Its icon sprite is loaded from the Icons folder
            // under the child's own name, so icon files must be named after the scene children.
            foreach (Transform child in InteractiveFolder.transform)
            {
                GameObject prefabObj = Resources.Load("01. Gui/InteractiveObject") as GameObject;
                Sprite textureInfo = Resources.Load<Sprite>("01. Gui/02. Icons/" + child.name);
                Transform prefabClone = Instantiate(prefabObj, prefabObj.transform.position, Quaternion.identity).transform;
                prefabClone.name = child.name;
                prefabClone.GetComponent<Image>().sprite = textureInfo;
                // The clone takes the scene child's name, so inventory entries and their props
                // share names.
                prefabClone.SetParent(InventoryObj);
            }
        }

        public void OnDisable()
        {
            var syncInventory = DhoWindow_MainGame.Instance?.Popup_Interactives?.Root?.transform.GetChild(0)?.GetChild(0);
            // If any link in the chain is null, the comparison with a null count is false and
            // nothing is destroyed. Destroy is deferred to the end of the frame, so childCount
            // stays the same while the loop walks the indices.
            for(int i = 0; i < (syncInventory?.transform.childCount); ++i)
                Destroy(syncInventory?.GetChild(i)?.gameObject);
        }
        #endregion


        public override bool OnObjectSelected(DhoStageObject selectedObject, int screenIndex)
        {
            bool result = false;

            // Throws on a null pick; non-targets and found objects never count. Objects not tied
            // to a prop count at once, while tied ones count only while their prop is Open.
            if (!selectedObject.ToFindObject || selectedObject.UserFound)
                return result;
            if (!selectedObject.InteractiveObject)
            {
                selectedObject.OnUserFound();
                result = true;
            }
            else if (selectedObject.InteractiveObject.Setting.AniState == eAnimationState.Open)
            {
                selectedObject.OnUserFound();
                result = true;
                // After a find through an open prop, the prop is scheduled to close. The 2-second
                // delay applies only when no event was scheduled on that prop before.
                selectedObject.InteractiveObject?.SetTimeState(2, "Close");
            }

            if (result)
            {
                StageGameScreen.SetHeadUpDisplay(
                        result ? eHeadUpDisplayType.O : eHeadUpDisplayType.X, selectedObject);
                DoSomethingAfterObjectFound(selectedObject);
                DhoGameSound.PlayEffect_FindItem();
            }
            return result;
        }
    }
}
