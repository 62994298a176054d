// Stand-in for the SRDebugger debug panel's options delegate (not the panel).
public delegate void SROptionsPropertyChanged(object sender, string propertyName);
