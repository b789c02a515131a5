/*
 * Builds the rewards history after sign-in. getScrollEntrys reads the typed name and PIN and
 * checks them against ViewModel.Instance.onlineDatabase, a flat array of five-field records. On a
 * match it hides the sign-in controls, adds one ScrollEntry row per matching record and sums their
 * points into the total. One instance is kept through the static Instance property.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scrolllist : MonoBehaviour 
{
	private static Scrolllist instance;
	public GameObject ScrollEntry;
	public GameObject ScrollContain;
	public GameObject LoadingText;
	public GameObject TotalPointText;
	public GameObject HelloText;
	public GameObject TalkText;

	public int yourPosition = 0;
	public int TotalPoints;
	public string CustomerName;
	public string CustomerPIN;

	public bool loading = true;
	
	public static Scrolllist Instance {
		get { return instance; }
	}
	
	/// <summary>
	/// Keeps the first instance; any later copy destroys its own GameObject.
	/// </summary>
	void Awake (){
		if(instance == null)  
			instance = this;
		else if(instance != this)
		{
			Destroy(gameObject);
			return;
		}
	}

	// Use this for initialization
	void Start (){
	}

	/// <summary>
	/// Called from ViewModel.GetScores once the download has been split into onlineDatabase.
	/// </summary>
	public void getScrollEntrys() {
		GameObject NameIF = GameObject.Find ("Name InputField");
		GameObject PINIF = GameObject.Find ("PIN InputField");
		GameObject LoadingText = GameObject.Find ("Loading Text");
		GameObject Toggle = GameObject.Find ("Toggle");
		GameObject Button = GameObject.Find ("Button");
		GameObject PointsSprite = GameObject.Find ("Points Sprite");
		CustomerName = NameIF.GetComponent<InputField>().text;
		CustomerPIN = PINIF.GetComponent<InputField>().text;

		bool NameAndPINMatch = false;
		// Records are read five strings at a time as name, PIN, date, spending and points, so only
		// every fifth index is compared; the Length - 1 bound keeps i + 1 inside the array.
		for (int i = 0; i < ViewModel.Instance.onlineDatabase.Length - 1; i += 5) {
				if (ViewModel.Instance.onlineDatabase [i] == CustomerName && ViewModel.Instance.onlineDatabase [i + 1] == CustomerPIN) {
						NameAndPINMatch = true;
				}
		}

        if (NameAndPINMatch)
        {
            HelloText = GameObject.Find("Hello Text");
            HelloText.GetComponent<Text>().text = "Hello " + CustomerName + ", you have :";
            TalkText = GameObject.Find("Talk to Server Text");
            TalkText.GetComponent<Text>().text = "Talk to our server when ordering to redeem rewards !";
            LoadingText.SetActive(false);
            NameIF.SetActive(false);
            PINIF.SetActive(false);
            Toggle.SetActive(false);
            Button.SetActive(false);
            // Moves the points sprite back by the 10 units that AwardInitiate shifted it right.
            PointsSprite.transform.position = new Vector2(PointsSprite.transform.position.x - 10f, PointsSprite.transform.position.y);
            // i advances by 5 per record either way: a match adds 2, 1 and 1 in the body plus the
            // loop's 1, and a non-match adds 4 plus 1.
            for (int i = 0; i < ViewModel.Instance.onlineDatabase.Length - 1; i++)
            {
                if (ViewModel.Instance.onlineDatabase[i] == CustomerName && ViewModel.Instance.onlineDatabase[i + 1] == CustomerPIN)
                {
                    GameObject newEntry = Instantiate(ScrollEntry) as GameObject;
                    newEntry.transform.SetParent(ScrollContain.transform);
                    newEntry.transform.localScale = ScrollContain.transform.localScale;


                    Transform newEntryDates = newEntry.transform.Find("Date");
                    Text DateText = newEntryDates.GetComponent<Text>();


                    Transform newEntrySpending = newEntry.transform.Find("Spending");
                    Text SpendingText = newEntrySpending.GetComponent<Text>();

                    Transform newEntryPoints = newEntry.transform.Find("Points");
                    Text PointText = newEntryPoints.GetComponent<Text>();

                    i += 2;
                    DateText.text = ViewModel.Instance.onlineDatabase[i];

                    i++;
                    SpendingText.text = ViewModel.Instance.onlineDatabase[i];

                    i++;
                    // int.Parse throws on text that is not an integer. Positive points get a
                    // leading +, while zero or negative points are shown as stored and the whole
                    // row is coloured blue.
                    if (int.Parse(ViewModel.Instance.onlineDatabase[i]) > 0)
                    {
                        PointText.text = "+" + ViewModel.Instance.onlineDatabase[i];
                    }
                    else
                    {
                        PointText.text = ViewModel.Instance.onlineDatabase[i];
                        DateText.color = Color.blue;
                        SpendingText.color = Color.blue;
                        PointText.color = Color.blue;
                    }

                    TotalPoints += int.Parse(ViewModel.Instance.onlineDatabase[i]);

                    // Each row adds 95 to the content height so the scroll view can reach it.
                    ScrollContain.GetComponent<RectTransform>().sizeDelta = new Vector2(ScrollContain.GetComponent<RectTransform>().sizeDelta.x, (ScrollContain.GetComponent<RectTransform>().sizeDelta.y + 95));

                }
                else
                {
                    i += 4;
                }
            }

        }
        else
        {

            LoadingText.GetComponent<Text>().text = "The name and password you entered don't match.\nPlease try to sign in again.";
        }

		// The total is written in both branches, so a failed sign-in shows whatever TotalPoints
		// already holds.
		TotalPointText = GameObject.Find ("Total Points");
		TotalPointText.GetComponent<Text> ().text = "" + TotalPoints;

	}
}
