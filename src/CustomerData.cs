/*
 * Editor-creatable asset grouping eight sprites, a level, DialogList entries, a stricness value
 * and nStrikes for one customer.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Canvas/Customer", order = 1)]
public class CustomerData : ScriptableObject
{
    public Sprite notTopGuess;
    public Sprite notGoodEnough;
    public Sprite moreStrikesImage;
    public Sprite successImage;
    public Sprite thinkingImage;
    public Sprite initialImage;
    public Sprite offerTakenImage;
    public Sprite perfectTakenImage;

    
    public int level;
    public DialogList[] dialogOptions;
    public float stricness;
    public int nStrikes;
}
