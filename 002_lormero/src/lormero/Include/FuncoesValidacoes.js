// Funções de cliente do EditBox: máscaras, formatação e validação dos campos.
function SoDigitos(valor) { return (valor || '').replace(/\D/g, ''); }

function TeclaDeControle(e) {
  var k = e.keyCode || e.which;
  return k == 8 || k == 9 || k == 13 || k == 35 || k == 36 || k == 37 || k == 39 || k == 46 || e.ctrlKey;
}

function TeclaDigito(e) {
  var k = e.keyCode || e.which;
  return (k >= 48 && k <= 57) || (k >= 96 && k <= 105);
}

function Textbox_KeyDown(campo, decimais, e) {
  var k = e.keyCode || e.which;
  if (TeclaDeControle(e) || TeclaDigito(e) || k == 109 || k == 189) return true;
  if (decimais > 0 && (k == 188 || k == 110) && campo.value.indexOf(',') < 0) return true;
  e.preventDefault();
  return false;
}

function Textbox_Mask(campo, mascara, e) {
  if (TeclaDeControle(e)) return true;
  if (!TeclaDigito(e)) { e.preventDefault(); return false; }
  e.preventDefault();
  var digitos = SoDigitos(campo.value) + String.fromCharCode(e.key ? e.key.charCodeAt(0) : e.keyCode);
  var m = mascara.replace(/\\/g, ''), texto = '', j = 0;
  for (var i = 0; i < m.length && j < digitos.length; i++)
    texto += m.charAt(i) == '#' ? digitos.charAt(j++) : m.charAt(i);
  campo.value = texto;
  return false;
}

function mtel(v) {
  v = SoDigitos(v).substring(0, 9);
  return v.length > 8 ? v.substring(0, 5) + '-' + v.substring(5) : v.length > 4 ? v.substring(0, 4) + '-' + v.substring(4) : v;
}

function mascaraTelefone(campo, funcao) {
  setTimeout(function () { campo.value = funcao(campo.value); }, 1);
}

function NextField(campo, e) {
  setTimeout(function () {
    if (campo.value.length < campo.maxLength || !campo.form) return;
    var els = campo.form.elements;
    for (var i = 0; i < els.length - 1; i++)
      if (els[i] == campo) { els[i + 1].focus(); break; }
  }, 1);
  return true;
}

function controlDisableKey(e) {
  return (e.keyCode || e.which) == 9;
}

function ParaNumero(valor) {
  valor = (valor || '').replace(/\./g, '').replace(',', '.');
  return valor == '' ? NaN : Number(valor);
}

function FormataNumero(valor, decimais) {
  var n = ParaNumero(valor);
  if (isNaN(n)) return '';
  var partes = n.toFixed(decimais).split('.');
  partes[0] = partes[0].replace(/\B(?=(\d{3})+(?!\d))/g, '.');
  return partes.join(',');
}

function FormataMoeda(campo, decimais, extenso) {
  campo.value = FormataNumero(campo.value, decimais);
}

function Valida(args, expressao) { args.IsValid = args.Value == '' || expressao; }

function ValidaCPF(source, args) {
  var c = SoDigitos(args.Value), ok = c.length == 11 && !/^(\d)\1+$/.test(c);
  for (var t = 9; ok && t < 11; t++) {
    var s = 0;
    for (var i = 0; i < t; i++) s += c.charAt(i) * (t + 1 - i);
    ok = ((10 * s) % 11) % 10 == c.charAt(t);
  }
  Valida(args, ok);
}

function ValidaCNPJ(source, args) {
  var c = SoDigitos(args.Value), ok = c.length == 14 && !/^(\d)\1+$/.test(c);
  for (var t = 12; ok && t < 14; t++) {
    var s = 0, p = t - 7;
    for (var i = 0; i < t; i++) { s += c.charAt(i) * p--; if (p < 2) p = 9; }
    ok = (s % 11 < 2 ? 0 : 11 - s % 11) == c.charAt(t);
  }
  Valida(args, ok);
}

function ValidaData(source, args) {
  var p = /^(\d{2})\/(\d{2})\/(\d{4})/.exec(args.Value), d = p && new Date(p[3], p[2] - 1, p[1]);
  Valida(args, !!p && d.getDate() == p[1] && d.getMonth() == p[2] - 1);
}

function ValidaHora(source, args) { Valida(args, /^([01]\d|2[0-3]):[0-5]\d$/.test(args.Value)); }
function ValidaCEP(source, args) { Valida(args, /^\d{5}-?\d{3}$/.test(args.Value)); }
function ValidaNumero(source, args) { Valida(args, !isNaN(ParaNumero(args.Value))); }
function ValidaMoeda(source, args) { Valida(args, !isNaN(ParaNumero(args.Value))); }
function ValidaTexto(source, args) { args.IsValid = true; }
