using UnityEngine;

public class GuideProcessBase
{
    protected int phase = 0;
    private GuideIdentifier id;

	protected GuideManager manager;
	
	public GuideIdentifier ID { get{ return id;} }
	public int Phase { get { return phase; } }
	
	protected int nextPhase = 1;
	protected int totalPhase = 1;
	
	protected GuideProcessBase(GuideManager manager,GuideIdentifier identifier,int totalPhase)
	{
		this.manager = manager;
		this.id = identifier;
		this.totalPhase = totalPhase;
        if (Application.loadedLevelName == "SelectLevel")
        {
            GameObject.Find("FunctionPanelParent").GetComponent<SelectLevelNGUIPanel>().SetPanelBack(true);
        }
        this.OnBeginPhase(0);
	}
	
	public virtual void OnGuideComplete()
    {
        GuideUI.Instance.enabled = false;
		manager.UnRegisterGuideProcess(this.ID);
        if (Application.loadedLevelName == "SelectLevel")
        {
            GameObject.Find("FunctionPanelParent").GetComponent<SelectLevelNGUIPanel>().SetPanelBack(false);
        }
    }
	
	public virtual void OnOperationComplete(bool timeout = false) 
    {
		if(timeout)
		{
			phase = -1;
            GuideUI.Instance.enabled = false;
            return;
		}
		phase = nextPhase;
		nextPhase ++;
		
		if(phase == this.totalPhase)
		{
			this.OnGuideComplete();	
		}
		else
		{
            if (Application.loadedLevelName == "SelectLevel")
            {
                GameObject.Find("FunctionPanelParent").GetComponent<SelectLevelNGUIPanel>().SetPanelBack(true);
            }
            OnBeginPhase(phase);
			Debug.Log("guide start phase:" + phase + " totalPhase:" + totalPhase );
		}

    }
	
    protected virtual void OnBeginPhase(int phase) 
    {
	}
}
