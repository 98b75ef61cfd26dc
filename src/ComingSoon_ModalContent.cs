/*
 * Closes the shared modal when its one close button is clicked.
 */
using UnityEngine;

public class ComingSoon_ModalContent : MonoBehaviour
{
    public MainButton buttonClose;
    void Awake()
    {
        buttonClose.ButtonClick = () => { Modal.Instance.Hide(); };
    }
}
