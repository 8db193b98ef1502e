// Calendário do DatePicker: popUpCalendar(botão, id do campo, formato) abre um mês para escolher o dia.
function popUpCalendar(botao, idCampo, formato) {
  var campo = document.getElementById(idCampo), antigo = document.getElementById('calendario_popup');
  if (antigo) antigo.parentNode.removeChild(antigo);
  var p = /^(\d{2})\/(\d{2})\/(\d{4})$/.exec(campo.value);
  var mes = p ? new Date(p[3], p[2] - 1, 1) : new Date();
  var div = document.createElement('div');
  div.id = 'calendario_popup';
  div.style.cssText = 'position:absolute;background:#fff;border:1px solid #888;padding:4px;font:12px sans-serif';
  botao.parentNode.insertBefore(div, botao.nextSibling);
  function dois(n) { return (n < 10 ? '0' : '') + n; }
  function desenha() {
    var html = '<a href="#" data-m="-1">&lt;</a> ' + dois(mes.getMonth() + 1) + '/' + mes.getFullYear() +
      ' <a href="#" data-m="1">&gt;</a><br/>';
    var dias = new Date(mes.getFullYear(), mes.getMonth() + 1, 0).getDate();
    for (var d = 1; d <= dias; d++)
      html += '<a href="#" data-d="' + d + '">' + dois(d) + '</a>' + (d % 7 == 0 ? '<br/>' : ' ');
    div.innerHTML = html;
  }
  div.onclick = function (e) {
    var a = e.target, m = a.getAttribute('data-m'), d = a.getAttribute('data-d');
    if (m) { mes = new Date(mes.getFullYear(), mes.getMonth() + Number(m), 1); desenha(); }
    if (d) { campo.value = dois(Number(d)) + '/' + dois(mes.getMonth() + 1) + '/' + mes.getFullYear(); div.parentNode.removeChild(div); }
    return false;
  };
  desenha();
  return false;
}
