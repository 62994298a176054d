/*
 * Fills one leaderboard row from a Facebook score dictionary that holds a "user" entry, with
 * "name" and "id", plus a "score". It requests the user's 128 by 128 picture through the Graph API
 * and draws it when AvatarCallback receives the texture. It tints the row with ownColor when the
 * id equals the stored player ID.
 */
using Facebook.Unity;
using MiniJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreEntry : MonoBehaviour
{
    public Text nameLabel;
    public Text placeLabel;
    public Text scoreLabel;

    public Image avatar;

    public Color ownColor;



    public void SetValues(IDictionary<string, object> values, int place)
    {
        IDictionary<string,object> userValues = values["user"] as IDictionary<string,object>; 

        nameLabel.text = userValues["name"].ToString();
        placeLabel.text = place.ToString();
        scoreLabel.text = values["score"].ToString();
        
        Dictionary<string,string> dict = new Dictionary<string,string>();
      
        string s=userValues["id"].ToString();

        FB.API(GetPictureURL(s, 128, 128), HttpMethod.GET, AvatarCallback, dict);


        string myId = EncryptedPlayerPrefs.GetString(GameConstants.FACEBOOK_ID);
      
        if(s == myId)
        {
            GetComponent<Image>().color = ownColor;
        }
        else
        {
            GetComponent<Image>().color = Color.white;
        }
    }

    public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
    {
        string url = string.Format("/{0}/picture", facebookID);
        // For ID 42 with width and height 128, this yields "/42/picture?g&width=128&height=128";
        // with no options, the query is left off.
        string query = width.HasValue ? "&width=" + width.ToString() : string.Empty;
        query += height.HasValue ? "&height=" + height.ToString() : string.Empty;
        query += type != null ? "&type=" + type : string.Empty;

        if (query != string.Empty)
        {
            url = url + "?g" + query;
        }

        return url;
    }
    
   
	void AvatarCallback(IGraphResult r)
    {
        if (r.Texture != null)
        {

			// The sprite uses a fixed 128 by 128 rectangle with a bottom-left pivot, matching the
			// size requested in SetValues.
			avatar.sprite = Sprite.Create(
                r.Texture, new Rect(0, 0, 128, 128), new Vector2(0,0)
            );
        }
        else
        {
            FacebookLogger.Warn("Failed to load user avatar");
        }
    }
}
