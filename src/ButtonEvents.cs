/*
 * UI button handlers that reload the scene, show a product's text, buy a block and place it at the
 * cursor, start the weather part and switch the shop page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonEvents : MonoBehaviour
{
    public void ResetScence()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void ShowProductDescription(Product product)
    {
        UIManager.instance.productDescription.text = product.name+"\n\n"+product.description.Replace("\\n", "\n");
    }

    //Instantiate a block and substract the cast from current money
    public void InstantiateBlock(GameObject blockObject)
    {
        Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        position.z = 0;

        // The price is read from the button's child label, so $15 becomes 15. The prefab in
        // Resources must share the button object's name.
        int blockPrice = int.Parse(blockObject.GetComponentInChildren<Text>().text.Replace("$", ""));

        // When money is short, nothing is spawned or deducted.
        if (GameManager.instance.currentMoney >= blockPrice)
        {
            Instantiate(Resources.Load(blockObject.name), position, Quaternion.identity);

            GameManager.instance.currentMoney -= blockPrice;
            UIManager.instance.SetMoneyText(GameManager.instance.currentMoney);
        }
    }

    public void OnStartButton()
    {
        GameManager.instance.StartWeatherPart();
    }

    public void SwitchPage()
    {
        UIManager.instance.SwitchPage();
    }
}
