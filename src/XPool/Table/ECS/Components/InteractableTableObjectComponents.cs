using UnityEngine;

namespace XPool.Table.ECS.Components
{
    /// <summary>
    /// A hit knocks the object off the table; Undo puts it back.
    /// </summary>
    public class InteractableTableObjectComponents : MonoBehaviour
    {
        public void Interact()
        {
            gameObject.SetActive(false);
        }

        public void Undo()
        {
            gameObject.SetActive(true);
        }
    }
}
