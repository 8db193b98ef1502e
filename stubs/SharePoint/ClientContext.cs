// Stand-in for the SharePoint client library (Microsoft.SharePoint.Client), which no package
// registry serves. It holds only the members the pages call. No server is reached: each list keeps
// its items in a file, under a folder of this machine named from the site URL, one item per line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Microsoft.SharePoint.Client
{
    public class ClientContext
    {
        private readonly List<ListItem> pendentes = new List<ListItem>();
        private readonly List<ListItemCollection> carregar = new List<ListItemCollection>();

        public ClientContext(string siteUrl)
        {
            Pasta = Path.Combine(Path.Combine(Path.GetTempPath(), "sharepoint"), Uri.EscapeDataString(siteUrl));
            Web = new Web(this);
        }

        public string Pasta { get; private set; }
        /// <summary>
        /// Stored but never used in this stub, while the client library uses these credentials to
        /// authenticate each request to the site.
        /// </summary>
        public ICredentials Credentials { get; set; }
        public Web Web { get; private set; }

        public void Load<T>(T clientObject)
        {
            ListItemCollection itens = clientObject as ListItemCollection;
            if (itens != null)
                carregar.Add(itens);
        }

        internal void Enfileirar(ListItem item)
        {
            if (!pendentes.Contains(item))
                pendentes.Add(item);
        }

        public void ExecuteQuery()
        {
            Directory.CreateDirectory(Pasta);
            foreach (ListItem item in pendentes)
                File.AppendAllText(item.Lista.Arquivo, item.Serializar() + "\n");
            pendentes.Clear();
            foreach (ListItemCollection itens in carregar)
                itens.Ler();
            carregar.Clear();
        }
    }

    public class Web
    {
        internal Web(ClientContext contexto) { Lists = new ListCollection(contexto); }
        public ListCollection Lists { get; private set; }
    }

    public class ListCollection
    {
        private readonly ClientContext contexto;
        internal ListCollection(ClientContext contexto) { this.contexto = contexto; }

        public List GetByTitle(string title) { return new List(contexto, title); }
    }

    public class List
    {
        internal readonly ClientContext Contexto;

        internal List(ClientContext contexto, string title)
        {
            Contexto = contexto;
            Title = title;
        }

        public string Title { get; private set; }
        internal string Arquivo { get { return Path.Combine(Contexto.Pasta, Uri.EscapeDataString(Title) + ".txt"); } }

        public ListItem AddItem(ListItemCreationInformation parameters) { return new ListItem(this, 0); }
        /// <summary>
        /// The query is ignored: every item in the list's file comes back, whereas the client
        /// library returns only the items the query's view XML selects.
        /// </summary>
        public ListItemCollection GetItems(CamlQuery query) { return new ListItemCollection(this); }
    }

    public class ListItemCreationInformation { }

    public class CamlQuery
    {
        public string ViewXml { get; set; }
    }

    public class ListItem
    {
        internal readonly List Lista;
        private readonly Dictionary<string, object> campos = new Dictionary<string, object>();

        internal ListItem(List lista, int id)
        {
            Lista = lista;
            Id = id;
        }

        public int Id { get; private set; }

        public object this[string fieldName]
        {
            get { object valor; return campos.TryGetValue(fieldName, out valor) ? valor : null; }
            set { campos[fieldName] = value; }
        }

        public void Update() { Lista.Contexto.Enfileirar(this); }

        internal string Serializar()
        {
            List<string> partes = new List<string>();
            foreach (KeyValuePair<string, object> campo in campos)
                partes.Add(Uri.EscapeDataString(campo.Key) + "=" + Uri.EscapeDataString(Convert.ToString(campo.Value)));
            return string.Join("&", partes.ToArray());
        }

        /// <summary>
        /// Every field read back is a string, unlike the client library, which returns typed values
        /// such as dates and numbers.
        /// </summary>
        internal static ListItem Ler(List lista, int id, string linha)
        {
            ListItem item = new ListItem(lista, id);
            foreach (string parte in linha.Split('&'))
            {
                int i = parte.IndexOf('=');
                if (i > 0)
                    item.campos[Uri.UnescapeDataString(parte.Substring(0, i))] = Uri.UnescapeDataString(parte.Substring(i + 1));
            }
            return item;
        }
    }

    public class ListItemCollection : IEnumerable<ListItem>
    {
        private readonly List lista;
        private readonly List<ListItem> itens = new List<ListItem>();

        internal ListItemCollection(List lista) { this.lista = lista; }

        internal void Ler()
        {
            itens.Clear();
            if (!File.Exists(lista.Arquivo))
                return;
            foreach (string linha in File.ReadAllLines(lista.Arquivo))
                if (linha.Length > 0)
                    itens.Add(ListItem.Ler(lista, itens.Count + 1, linha));
        }

        public IEnumerator<ListItem> GetEnumerator() { return itens.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
