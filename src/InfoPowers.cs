/*
 * Fills a tooltip panel that describes each power. Every setInfo method shows panelInfo and writes
 * a title plus effect lines, using TextMeshPro rich-text color tags: green for rising values, red
 * for falling ones, with ++ or -- marking the larger changes. resetInfo hides the panel and clears
 * the text. The texts are fixed and do not read the values Planete or AnimationEvents use.
 */
using UnityEngine;
using TMPro;


public class InfoPowers : MonoBehaviour
{

    public TextMeshProUGUI text;
    public GameObject panelInfo;

    // Start is called before the first frame update
    void Start()
    {
      
    }
	
	// Update is called once per frame
    void Update()
    {


		
	}

    public void resetInfo()
    {
        panelInfo.transform.gameObject.SetActive(false);
        text.text = "";
    }

    public void activePanelInfo()
    {
        panelInfo.transform.gameObject.SetActive(true);
    }

	public void setInfoVolcan() {
        activePanelInfo();
        // The markers summarize AnimationEvents.Volcan, which adds 2 to temperature and 7 to
        // atmosphere.
        text.text = "VOLCANO\n<color=green>+ temperature\n++ atmosphere</color>";
    }
    public void setInfoVentSolaire()
    {
        activePanelInfo();
        text.text = "Solar Wind\n<color=green>+ temperature</color>\n<color=red>-- atmosphere</color>";
    }
    public void setInfoEclipse()
    {
        activePanelInfo();
        text.text = "Eclipse\n<color=green>+ precipitations</color>\n<color=red>- temperature</color>";
    }
    public void setInfoPluie()
    {
        activePanelInfo();
        text.text = "Rain\n<color=green>++ precipitations\n+ flora</color>\n<color=red>- temperature</color>";
    }
    public void setInfoSecheresse()
    {
        activePanelInfo();
        text.text = "Drought\n<color=red>-- flora\n- precipitation</color>";
    }
    public void setInfoSoleil() {
        activePanelInfo();
        text.text = "Sun\n<color=green>+ flora\n+ temperature</color>\n<color=red>- precipitations</color>"; ;
    }
    public void setInfoVirus() {
        activePanelInfo();
        text.text = "Virus\n<color=red>-- fauna</color>";
    }
    public void setInfoReproduction() {
        activePanelInfo();
        text.text = "Reproduction\n<color=green>+ fauna</color>";
    }
    public void setInfoMeteorite() {
        activePanelInfo();
        text.text = "Meteorite\n<color=green>++ atmosphere</color>\n<color=red>-- flora -- faune\n-- population</color>" ;
    }
}
