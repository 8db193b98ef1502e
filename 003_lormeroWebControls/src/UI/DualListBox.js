<script type="text/javascript">
// Move os itens selecionados (ou todos) de uma lista para a outra
function moveDualList(origem, destino, todos) {
  var de = document.getElementById(origem), para = document.getElementById(destino);
  for (var i = 0; i < de.options.length; i++) {
    var o = de.options[i];
    if (todos || o.selected) { para.appendChild(new Option(o.text, o.value)); de.remove(i--); }
  }
}

// Grava as duas listas nos campos ocultos do controle: texto|~|valor, itens separados por |^|
function setHiddenFields(esquerda, direita, controle) {
  function lista(id) {
    var s = document.getElementById(id), itens = [];
    if (!s) return '';
    for (var i = 0; i < s.options.length; i++)
      itens.push(s.options[i].text + '|~|' + s.options[i].value);
    return itens.join('|^|');
  }
  document.getElementsByName(controle + '_LeftListBoxValues')[0].value = lista(esquerda);
  document.getElementsByName(controle + '_RightListBoxValues')[0].value = lista(direita);
}
</script>
