public class DiskGroup
{
	public string Name;
	public DiskInfo[] SpList;

	public DiskGroup(string _name, DiskInfo[] _list)
	{
		Name = _name;
		SpList = _list;
	}
}

public class DiskInfo
{
	public string Name;
	public float Price;
	public int ResId;
	public int GroupID;

	public DiskInfo(string _name, float _price, int _res_id, int _group_id)
	{
		Name = _name;
		Price = _price;
		ResId = _res_id;
		GroupID = _group_id;
	}
}

public class SpoilerGroup
{
	public string Name;
	public SpoilerInfo[] SpList;

	public SpoilerGroup(string _name, SpoilerInfo[] _list)
	{
		Name = _name;
		SpList = _list;
	}
}

public class SpoilerInfo
{
	public string Name;
	public float Price;
	public int ResId;
	public int GroupID;

	public SpoilerInfo(string _name, float _price, int _res_id, int _group_id)
	{
		Name = _name;
		Price = _price;
		ResId = _res_id;
		GroupID = _group_id;
	}
}
