/// <summary>
/// A definition file: one entry a line, fields split by commas; lines starting with // are
/// comments.
/// </summary>
public class tips_definitionFile {
	private tips_txt_load ttl = new tips_txt_load();
	private tips_CLDC1_work tCw = new tips_CLDC1_work();

	public string[][] load1(string path){
		string[] a = tCw.StringLineAll(ttl.load_txt(path));
		int n = 0;
		for(int i=0;i<a.Length;i++){
			if(!a[i].StartsWith("//")){
				n++;
			}
		}
		string[][] d = new string[n][];
		n = 0;
		for(int i=0;i<a.Length;i++){
			if(!a[i].StartsWith("//")){
				d[n] = tCw.outKanmaAll(a[i]);
				n++;
			}
		}
		return d;
	}
}
