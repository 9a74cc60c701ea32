/// <summary>
/// Sorts the keys of iTweenPath.paths into two lists by substring, through a shared instance
/// created lazily on first access; each Initialize call clears and rebuilds both lists from the
/// current paths.
/// </summary>
public class iTweenPathMgr {
	static private iTweenPathMgr _instance;
	public System.Collections.Generic.List<string> m_CanUseSmallPath = new System.Collections.Generic.List<string>();
	public System.Collections.Generic.List<string> m_CanUseLinePath = new System.Collections.Generic.List<string>();
	static public iTweenPathMgr Instance{
		get {
			if(_instance==null){
				_instance = new iTweenPathMgr();
			}
			
			return _instance;
		}
	}	
	public void Initialize()
	{
		m_CanUseSmallPath.Clear();
		m_CanUseLinePath.Clear();
		foreach (System.Collections.Generic.KeyValuePair<string, iTweenPath> _Path in iTweenPath.paths)
		{
			// A key containing both substrings goes only to the small list, since this test runs
			// first.
			if(_Path.Key.IndexOf("small_") != -1)
			{
				m_CanUseSmallPath.Add(_Path.Key);					
			}
			else if(_Path.Key.IndexOf("line_") != -1)
			{
				m_CanUseLinePath.Add(_Path.Key);					
			}
		}
	}
}
