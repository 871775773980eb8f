/*
 * Holds references to one store row's labels, icon, button and colliders, plus its product id.
 */
using UnityEngine;

public class ArmoryStoreItem : MonoBehaviour
{
    public string productId;

    public UILabel titleLabel;

    public UILabel descriptionLabel;

    public UILabel buttonLabel;

    public UISprite iconSprite;

    public UIButton button;

    public Collider[] colliders;
}
