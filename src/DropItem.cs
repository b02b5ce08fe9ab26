/*
 * Waits two seconds after its first Update, then adds one random item from ItemData to the
 * inventory and destroys its own object. A boss kill passes DataManager's extra chance to
 * GetRandomItem instead of 0.
 */
using UnityEngine;

public class DropItem : MonoBehaviour
{
    public bool killedBoss = false;

    private float sumTime = 0;
    private float duration = 2f;

    private void Update()
    {
        if (this.sumTime < this.duration)
        {
            this.sumTime += Time.deltaTime;
        }
        else
        {
            if (this.killedBoss)
            {
                var item = Singleton<ItemData>.Instance.GetRandomItem(DataManager.plusItemChanceForKilledBoss);
                SingletonMono<Inventory>.Instance.AddItem(item);
            }
            else
            {
                var item = Singleton<ItemData>.Instance.GetRandomItem(0f);
                SingletonMono<Inventory>.Instance.AddItem(item);
            }

            // The object is removed at the end of the frame, so each drop adds one item.
            DestroyObject(this.gameObject);
        }
    }
}
